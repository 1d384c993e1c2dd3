/*
 * Calls the base handler, then shows itself when the phase becomes TOURNAMENT_VICTORY; its
 * continue button hands control to m_FsmManager.AfterGame.
 */
using Dalmevan.LevelViews;

public class TournamentVictoryView : Dalmevan.LevelViews.View<TournamentVictoryView>
{
  protected override void OnGamePhaseChanged(GamePhase _Gamephase)
  {
    base.OnGamePhaseChanged(_Gamephase);
    if (_Gamephase != GamePhase.TOURNAMENT_VICTORY)
      return;
    this.Show();
  }

  public void OnContinue() => this.m_FsmManager.AfterGame();
}
