/*
 * Shows a tutorial hint when the game enters KICKOFF and hides it in every other phase. Once the
 * player has pressed and the hint has stayed up long enough, it plays Out and marks the tutorial
 * over, so later kickoffs no longer show it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HandsLoop : MonoBehaviour {

    private FSMManager m_FsmManager;

    [SerializeField] private Animator m_Animator;
    [SerializeField] private float m_StayActiveDuration = 2;


    private bool m_PlayerFirstTouch;
    private float m_StartGameTimer;
    private bool tutorialOver;

    /// <summary>
    /// True once more than m_StayActiveDuration seconds of scaled time have passed since kickoff;
    /// with the default 2, a press at 0.5 s ends the hint just past 2 s.
    /// </summary>
    private bool IsEndTutoReady {
        get { return (Time.time - m_StartGameTimer) > m_StayActiveDuration; }
    }


    private void Awake() {
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;

        transform.Find("TextMeshPro").GetComponent<TMPro.TextMeshPro>().text = "拖动以移动";
    }

    private void OnGamePhaseChanged(GamePhase _Gamephase) {
        if(_Gamephase == GamePhase.KICKOFF && !tutorialOver) {
            m_Animator.Play("In");
            m_StartGameTimer = Time.time;
            gameObject.SetActive(true);
        }
        else {
            gameObject.SetActive(false);
        }
    }

    private void Update() {
        if(m_FsmManager.currentPhase != GamePhase.KICKOFF) {
            return;
        }

        if (Input.GetMouseButton(0) && !m_PlayerFirstTouch) {
            m_PlayerFirstTouch = true;
        }

        if (IsEndTutoReady && m_PlayerFirstTouch) {
            tutorialOver = true;
            m_Animator.Play("Out");
        }
    }
}
