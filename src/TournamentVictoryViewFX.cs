/*
 * Plays the tournament victory effect. On TOURNAMENT_VICTORY it activates m_ViewParent and fires
 * the Display trigger on m_Animator, and on MAIN_MENU it deactivates that parent. It subscribes to
 * the FSMManager phase event in Awake, so it reacts only to phase changes after that point.
 */
using UnityEngine;

public class TournamentVictoryViewFX : MonoBehaviour
{
  public const string c_DisplayTrigger = "Display";
  public Animator m_Animator;
  public GameObject m_ViewParent;

  private void Awake() => SingletonMB<FSMManager>.Instance.onGamePhaseChanged += this.OnGamePhaseChanged;

  private void OnGamePhaseChanged(GamePhase _Gamephase)
  {
    if (_Gamephase != GamePhase.TOURNAMENT_VICTORY)
    {
      // Only the main menu hides the effect; other phases leave it as it is.
      if (_Gamephase != GamePhase.MAIN_MENU)
        return;
      this.Hide();
    }
    else
      this.Show();
  }

  public void Show()
  {
    this.m_ViewParent.SetActive(true);
    this.m_Animator.SetTrigger(c_DisplayTrigger);
  }

  public void Hide() => this.m_ViewParent.SetActive(false);
}
