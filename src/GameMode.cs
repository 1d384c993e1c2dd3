/// <summary>
/// Abstract base for a match's win rules. Subclasses define when play is over, who wins, and the
/// step and progress counts shown to the player. The hooks for init, touchdown, game over, end of
/// break, extra time and OnRVShownWhileFailure do nothing by default. Init must run before any
/// member that reads the managers, since it fetches the game and game mode manager singletons. By
/// default the result is Success when Team A wins and Defeat otherwise. The XP reward is
/// m_XPReward, which stays zero unless a subclass sets it.
/// </summary>
public abstract class GameMode {

    protected Managers.GameManager m_GameManager;
    protected GameModeManager m_GameModeManager;

    protected int m_XPReward;

    public virtual MatchResult MatchResult
    {
        get
        {
            if (IsWinner(Team.A))
            {
                return MatchResult.Success;
            }
            else
            {
                return MatchResult.Defeat;
            }
        }
    }

    public abstract void OnGameBreak();

    public abstract bool IsOver();

    public abstract bool IsWinner(Team _Team);

    public abstract int GetCurrentStep();

    public abstract int GetPlayerProgression();

    public abstract int GetEnemyProgression();

    public virtual void Init()
    {
        m_GameManager       = SingletonMB<Managers.GameManager>.Instance;
        m_GameModeManager   = SingletonMB<GameModeManager>.Instance;
    }

    public virtual void GetGameProgress(out int _ScoreA, out int _ScoreB) {
        _ScoreA = m_GameManager.ScoreTeamA;
        _ScoreB = m_GameManager.ScoreTeamB;
    }

    public virtual void OnGameInit()
    {
        return;
    }
    
    public virtual void OnTouchDown(Team _Team)
    {
        return;
    }

    public virtual void OnGameOver()
    {
        return;
    }

    public virtual void OnGameStopBreak()
    {
        return;
    }

    public virtual void OnLoadExtraTime()
    {
        return;
    }

    public virtual void OnRVShownWhileFailure()
    {
        return;
    }

    public virtual string GetCurrentStateText()
    {
        return string.Empty;
    }

    public virtual int GetRewardXP(MatchResult _Result)
    {
        return m_XPReward;
    }
}
