/*
 * Chooses which rule set a match runs under and sets the clock to suit it. Awake builds one mode
 * instance per EGameMode and sets the TOUCHDOWN_STREAK defaults. Start reads the player cohort,
 * may switch to a TIME_BREAK or BEST_OF_SERIE mode with its own ModeValue and real and game
 * durations on GameManager, and then calls Init on the chosen mode. GameManager reads the selected
 * instance back through GameMode for scoring, breaks and results.
 */
using System.Collections.Generic;
using Managers;
using UnityEngine;

[DefaultExecutionOrder(120)]
public class GameModeManager : SingletonMB<GameModeManager>
{
    #region Members

    private GameManager m_GameManager;
    private Dictionary<EGameMode, GameMode> m_GameModes;

    #endregion

    #region Props

    public EGameMode CurrentModeType { get; set; }

    public int ModeValue { get; private set; }

    public GameMode GameMode
    {
        get
        {
            // Returns null instead of throwing while Awake has not built the dictionary or the
            // current type has no entry; GameManager.MatchResult relies on this to fall back to
            // comparing scores.
            if (m_GameModes != null && m_GameModes.ContainsKey(CurrentModeType))
                return m_GameModes[CurrentModeType];
            
            return null;
        }
    }

    #endregion

    #region Methods

    private void Awake()
    {
        m_GameManager = GameManager.Instance;
        CurrentModeType = EGameMode.TOUCHDOWN_STREAK;
        ModeValue = 5;
        // ChangeGameTime(0) sets both real and game duration to 0, and GameManager's countdown
        // then turns 0/0 into one tick per second.
        m_GameManager.ChangeGameTime(0);
        
        m_GameModes = new Dictionary<EGameMode, GameMode>
        {
            {EGameMode.BEST_OF_SERIE, new BestOfSeriesMode()},
            {EGameMode.TIME_BREAK, new TimeBreakMode()},
            {EGameMode.TOUCHDOWN_STREAK, new TouchdownStreakMode()}
        };
    }

    /// <summary>
    /// At execution order 120 this Start runs after scripts at the default order, so its
    /// ChangeGameTime calls replace the 60/90 that GameManager.Start sets.
    /// </summary>
    private void Start()
    {
        string playerCohort = CyveBex.GetPlayerCohort();
        Debug.Log("TEST222 GameModeManager");
        CurrentModeType = EGameMode.TOUCHDOWN_STREAK;
        ModeValue = 5;
        m_GameManager.ChangeGameTime(0);
        // A null or unlisted cohort keeps the streak defaults: ModeValue 5 and both durations 0. A
        // listed four-quarter cohort gives TIME_BREAK, ModeValue 4 and ChangeGameTime(40, 60), so
        // 60 game-clock ticks run about 0.67 s apart.
        if (playerCohort != null)
        {
            Debug.Log("TEST222 GameModeManager   playerCohort = " + playerCohort);
            if (playerCohort == "With_AB_FourQuarters40s" || playerCohort == "With_AB_TournamentFourQuarters40s" || playerCohort == "With_AB11_FourQuarters40s")
            {
                CurrentModeType = EGameMode.TIME_BREAK;
                ModeValue = 4;
                m_GameManager.ChangeGameTime(40, 60);
            }
            else if(playerCohort == "With_AB_TournamentTwoQuarters60s" || playerCohort == "With_AB10_TwoQuarters60s")
            {
                CurrentModeType = EGameMode.TIME_BREAK;
                ModeValue = 2;
                m_GameManager.ChangeGameTime(60, 90);
            }
            else if (playerCohort == "With_AB12_BestOfThree60s")
            {
                CurrentModeType = EGameMode.BEST_OF_SERIE;
                ModeValue = 3;
                m_GameManager.ChangeGameTime(60, 90);
            }
            else if (playerCohort == "With_Control_V5" || playerCohort == "With_AB_Tournament60s")
            {
                CurrentModeType = EGameMode.TIME_BREAK;
                ModeValue = 0;
                m_GameManager.ChangeGameTime(60, 90);
            }
        }

        m_GameModes[CurrentModeType].Init();
    }

    #endregion
}
