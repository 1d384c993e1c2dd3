using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the game phase and tells the listeners of each change. Order 200 runs its Start after
/// the other scripts' Start, so the first phase, MAIN_MENU, finds the teams and the mode set up.
/// </summary>
[DefaultExecutionOrder(200)]
public class FSMManager : SingletonMB<FSMManager>
{
    public delegate void OnGamePhaseChanged(GamePhase _GamePhase);

    public OnGamePhaseChanged onGamePhaseChanged = delegate { };

    public GamePhase currentPhase;

    private void Start()
    {
        ChangePhase(GamePhase.MAIN_MENU);
    }

    /// <summary>
    /// The phase is set before the listeners run; GAME goes on to KICKOFF once they all ran.
    /// </summary>
    public void ChangePhase(GamePhase _Phase)
    {
        currentPhase = _Phase;
        onGamePhaseChanged(_Phase);

        if (_Phase == GamePhase.GAME)
            ChangePhase(GamePhase.KICKOFF);
    }

    /// <summary>
    /// Ends a played match: the tournament overview while a tournament runs, else a fresh game
    /// scene.
    /// </summary>
    public void AfterGame()
    {
        if (SingletonMB<TournamentManager>.Instance.m_State != TournamentManager.EState.NONE)
            ChangePhase(GamePhase.TOURNAMENT_OVERVIEW);
        else
            SceneManager.LoadScene(1);
    }
}
