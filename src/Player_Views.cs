/*
 * Keyboard test driver that steps through the level views. Each right-arrow press advances a
 * five-state cycle, hides the previous view and shows the next one. Wrapping back to the main menu
 * raises the level by one and the best score by 100.
 */
using Dalmevan.LevelViews;
using UnityEngine;

public class Player_Views : MonoBehaviour {
    private enum State {
        MAIN_MENU,
        GAME,
        SUCCESS,
        FAILURE,
        SUCCESSSTARS
    }
    
    private State m_State;

    int m_Level;
    int m_BestScore;

    float m_StartTime;
    
    void Start () {
        m_State = State.MAIN_MENU;

        m_Level = 1;
        m_BestScore = 100;
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            // Modulo 5 wraps SUCCESSSTARS (4) back to MAIN_MENU (0), so the divisor must stay
            // equal to the enum's member count.
            m_State = (State) (((int)m_State + 1) % 5);
            switch (m_State) {
                case State.MAIN_MENU:
                    m_Level++;
                    m_BestScore += 100;
                    SuccessStarsView.Instance.Hide();
                    MainMenuView.Instance.Show();
                    break;
                case State.GAME:
                    m_StartTime = Time.time;
                    MainMenuView.Instance.Hide();
                    ProgressionView.Instance.Show();
                    break;
                case State.SUCCESS:
                    ProgressionView.Instance.Hide();
                    SuccessView.Instance.Show();
                    break;
                case State.FAILURE:
                    SuccessView.Instance.Hide();
                    FailureView.Instance.Show();
                    break;
                case State.SUCCESSSTARS:
                    FailureView.Instance.Hide();
                    SuccessStarsView.Instance.Show(3);
                    break;
            }
        }
    }
}
