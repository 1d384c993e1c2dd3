/*
 * Break screen between parts of a game. It is shown at GAME_MODE_BREAK with only the sub-view for
 * the current mode type visible, and hidden at KICKOFF; other phases leave its visibility as the
 * base handler left it. Skipping shows an interstitial ad, then ends the break and moves to
 * KICKOFF.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmevan.LevelViews;

public class GameModeView : View<GameModeView> {
    public TimeBreakSubView m_TimeBreakSubView;
    public BestOfSeriesSubView m_BestOfSeriesSubView;
    public WinStreakSubView m_WinStreakSubView;

    private GameModeManager m_GameModeManager;
    AdsManager m_AdsManager;

    protected override void Awake() {
        base.Awake();
        m_GameModeManager = SingletonMB<GameModeManager>.Instance;
        m_AdsManager = SingletonMB<AdsManager>.Instance;
    }

    protected override void OnGamePhaseChanged(GamePhase _Gamephase) {
        base.OnGamePhaseChanged(_Gamephase);

        switch (_Gamephase) {
            case GamePhase.KICKOFF:
                Hide();
                break;
            case GamePhase.GAME_MODE_BREAK:
                Show();
                break;

            default:
                break;
        }
    }

    public override void Show() {
        base.Show();

        m_TimeBreakSubView.SetVisible(m_GameModeManager.CurrentModeType == EGameMode.TIME_BREAK);
        m_BestOfSeriesSubView.SetVisible(m_GameModeManager.CurrentModeType == EGameMode.BEST_OF_SERIE);
        m_WinStreakSubView.SetVisible(m_GameModeManager.CurrentModeType == EGameMode.TOUCHDOWN_STREAK);
    }

    public void OnSkip() {
        // Skip is passed as the callback, so the break ends only when the interstitial call
        // invokes it.
        CyveBex.ShowInterstitial(Skip);
    }

    private void Skip() {
        m_GameModeManager.GameMode.OnGameStopBreak();
        // OnGameStopBreak runs before the phase change, so the mode has already left its break
        // when KICKOFF hides this view.
        m_FsmManager.ChangePhase(GamePhase.KICKOFF);
    }
    public void OnRVButton()
    {
        m_AdsManager.ShowRV(GamePhase.FAILURE);
    }   
 }
