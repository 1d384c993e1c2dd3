/*
 * Streak mode where each touchdown ends a single golden-goal game. A Team A touchdown raises the
 * streak by one and a Team B touchdown lowers it, clamped between 0 and the mode value. The mode
 * is over once the streak reaches the mode value. The last two results and streaks are kept so
 * OnRVShownWhileFailure can undo the latest touchdown and replay from kickoff. Win and loss totals
 * drive the XP reward and the analytics events. GetGameProgress reports a target value that
 * depends on the player's cohort.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class TouchdownStreakMode : GameMode
{
    public const int            c_WinXP     = 4;
    public const int            c_LoseXP    = 1;

    public int                  m_AnteLastStreak;
    public int                  m_LastStreak;
    public int                  m_MostAdvancedStep; // used to track progress between games
    public int                  m_CurrentStreak;
    public MatchResult          m_AnteLastResult;   // used in case video win
    public MatchResult          m_LastResult;

    public int                  m_TotalWins;
    public int                  m_TotalLosses;

    /// <summary>
    /// Set on every touchdown; true when Team B scored.
    /// </summary>
    public bool LastGameWasLost { get; private set; }

    public override bool        IsOver()
    {
        return m_CurrentStreak >= m_GameModeManager.ModeValue;
    }

    public override bool        IsWinner(Team _Team)
    {
        return _Team == Team.A && IsOver();
    }

    public override void        OnGameInit                  ()
    {
        base.OnGameInit();
        // Everything starts from zero, and the game manager is put into golden goal with no time,
        // so the first touchdown decides each game.
        m_CurrentStreak                 = 0;
        m_LastStreak                    = 0;
        m_AnteLastStreak                = 0;
        m_MostAdvancedStep              = 0;

        m_GameManager.ResetScore        ();  
        m_GameManager.SetTime           (0);

        m_TotalWins                     = 0;
        m_TotalLosses                   = 0;

        m_GameManager.ForceGoldenGoal   ();
    }

    public override void        OnTouchDown                 (Team _Team)
    {
        // Track before updating values

        TrackStats(_Team);
        LastGameWasLost = (_Team == Team.B);

        // Shifting the result and streak history by one keeps the two latest values for
        // OnRVShownWhileFailure to restore.
        m_AnteLastResult        = m_LastResult;
        m_LastResult            = _Team == Team.A ? MatchResult.Success : MatchResult.Defeat;

        if (m_LastResult == MatchResult.Success)
        {
            m_TotalWins++;
        }
        else if (m_LastResult == MatchResult.Defeat)
        {
            m_TotalLosses++;
        }

        m_AnteLastStreak        = m_LastStreak;
        m_LastStreak            = m_CurrentStreak;
        // E.g. with a mode value of 5, a Team A touchdown at streak 4 gives 5 and the mode is
        // over. A Team B touchdown at streak 0 stays at 0.
        m_CurrentStreak         = Mathf.Clamp(m_CurrentStreak + ((_Team == Team.A) ? 1 : -1), 0, m_GameModeManager.ModeValue);

        // This only ever rises, so it records the furthest step reached even after losses.
        if (m_MostAdvancedStep < m_CurrentStreak)
        {
            m_MostAdvancedStep = m_CurrentStreak;
        }

        base.OnTouchDown(_Team);
    }

    private void TrackStats(Team _Team)
    {
        // The event name carries the step before this touchdown and its outcome. The completion
        // events fire only when Team A scores from step 4. The totals they send do not yet include
        // this touchdown.
        var step = m_CurrentStreak.ToString();
        var winloss = _Team == Team.A ? "victory" : "defeat";

        GameAnalytics.NewDesignEvent("touchdownstreak:" + step + ":" + winloss);

        // track total wins at completion
        if (_Team == Team.A && m_CurrentStreak == 4)
        {
            GameAnalytics.NewDesignEvent("touchdownstreak:complete");
            GameAnalytics.NewDesignEvent("touchdownstreak:completeVictories:" + m_TotalWins);
            GameAnalytics.NewDesignEvent("touchdownstreak:completeDefeats:" + m_TotalLosses);
        }
    }

    public int                  GetLastStep                 ()
    {
        return m_LastStreak;
    }

    public int                  GetMostAdvancedStep         ()
    {
        return m_MostAdvancedStep;
    }

    public override void        OnGameBreak                 ()
    {
        return;
    }

    public override void        OnRVShownWhileFailure       ()
    {
        // Undoes one touchdown: result and streak step back using the saved values, then score and
        // clock return to golden goal and kickoff reloads. The win and loss totals and
        // m_MostAdvancedStep are not rolled back.
        m_LastResult        = m_AnteLastResult;
        m_CurrentStreak     = m_LastStreak;
        m_LastStreak        = m_AnteLastStreak;

        ResetToGoldenGoal   ();
        m_GameManager.LoadKickOff       ();
    }

    public override string      GetCurrentStateText         ()
    {
        if (m_GameModeManager.ModeValue > 1)
        {
            // Labels exist for streaks 0 to 4. A mode value of 1, or any other streak, falls back
            // to the base text.
            switch (m_CurrentStreak)
            {
                case 0:
                    return "1阶段 比赛";
                case 1:
                    return "2阶段 比赛";
                case 2:
                    return "3阶段 比赛";
                case 3:
                    return "4阶段 比赛";
                case 4:
                    return "5阶段 比赛";
            }
        }

        return base.GetCurrentStateText();
    }

    public override void        OnGameStopBreak             ()
    {
        ResetToGoldenGoal();
    }

    private void                ResetToGoldenGoal           ()
    {
        m_GameManager.ResetScore();
        m_GameManager.SetTime(0);
        m_GameManager.ForceGoldenGoal();
    }

    public override int         GetCurrentStep              ()
    {
        return m_CurrentStreak;
    }

    public override int         GetPlayerProgression        ()
    {
        return m_GameManager.ScoreTeamA;
    }

    public override int         GetEnemyProgression         ()
    {
        return m_GameManager.ScoreTeamB;
    }

    public MatchResult GetLastResult()
    {
        return m_LastResult;
    }

    public override void GetGameProgress(out int _ScoreA, out int _ScoreB)
    {
        string cohort = CyveBex.GetPlayerCohort();

        // Team B is always 0. Team A is normally the step plus one after a win or minus one after
        // a loss, e.g. step 2 after a win gives 3. In the plateau cohort, any recorded loss
        // changes Team A to −2 after a loss or 0 after a win. In the two pyramid cohorts it
        // becomes −2 once losses reach 2 or 3 respectively.
        switch (cohort)
        {
            case "With_Balancing_Plateau":
                {
                    if (m_TotalLosses > 0)
                    {
                        _ScoreA = LastGameWasLost ? -2 : 0;
                    }
                    else
                    {
                        _ScoreA = GetCurrentStep() + (LastGameWasLost ? -1 : 1);
                    }

                    _ScoreB = 0;

                } break;
            case "With_Balancing_Pyramid2":
            case "With_Balancing_Pyramid3":
                {
                    // The cohort is read again to choose the loss limit.
                    int maxLosses = (CyveBex.GetPlayerCohort() == "With_Balancing_Pyramid2") ? 2 : 3;

                    if (m_TotalLosses >= maxLosses)
                    {
                        _ScoreA = -2;
                    }
                    else
                    {
                        _ScoreA = GetCurrentStep() + (LastGameWasLost ? -1 : 1);
                    }

                    _ScoreB = 0;
                } break;
            default:
                {
                    _ScoreA = GetCurrentStep() + (LastGameWasLost ? -1 : 1);
                    _ScoreB = 0;
                } break;
        }
    }

    public override int GetRewardXP(MatchResult _Result)
    {
        // Depends only on the totals, not on _Result, e.g. 3 wins and 2 losses give 3 × 4 + 2 =
        // 14.
        int xpReward = (m_TotalWins * c_WinXP) + m_TotalLosses;

        return xpReward;
    }
}
