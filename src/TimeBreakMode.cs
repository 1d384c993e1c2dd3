/*
 * Timed match split into periods, where the mode value is the number of periods. Each game over
 * advances m_CurrentTime, and the match ends only after every period is played and the clock has
 * run out or a golden goal is active. Winner and result come from comparing the current scores,
 * with equal scores giving a draw. XP is a flat win or loss amount plus Team A's score.
 */
using UnityEngine;

public class TimeBreakMode : GameMode
{
    public const int            c_WinXP     = 10;
    public const int            c_LoseXP    = 1;

    public int m_CurrentTime;

    public override void                    OnGameInit                  ()
    {
        base.OnGameInit();
        m_CurrentTime                       = 0;
    }

    public override bool                    IsOver                      ()
    {
        // Nothing is over until the period count reaches the mode value, e.g. 2 in a two-period
        // match. After that the condition reduces to: time left is at or below zero, or a golden
        // goal is active.
        return m_CurrentTime < m_GameModeManager.ModeValue ? false :
            ((m_GameManager.TimeLeft <= 0 && !m_GameManager.IsGoldenGoal()) || m_GameManager.IsGoldenGoal());
    }

    public override bool                    IsWinner                    (Team _Team)
    {
        bool isWinner = false;

        // Both teams count as non-winners while the match runs or when the scores are level.
        if (IsOver())
        {
            switch (_Team)
            {
                case Team.A:
                    isWinner            = m_GameManager.ScoreTeamA > m_GameManager.ScoreTeamB;
                    break;
                case Team.B:
                    isWinner            = m_GameManager.ScoreTeamB > m_GameManager.ScoreTeamA;
                    break;
            }
        }

        return isWinner;
    }

    public override void                    OnGameOver                  ()
    {
        base.OnGameOver                     ();
        m_CurrentTime++;
    }

    public override void OnGameStopBreak    ()
    {
        // Only the clock is reloaded between periods, so scores carry over.
        m_GameManager.ReloadTime            ();
    }

    public override MatchResult MatchResult
    {
        get
        {
            if (m_GameManager.ScoreTeamA > m_GameManager.ScoreTeamB)
            {
                return MatchResult.Success;
            }
            else if(m_GameManager.ScoreTeamB > m_GameManager.ScoreTeamA)
            {
                return MatchResult.Defeat;
            } else 
            {
                return MatchResult.Draw;
            }
        }
    }

    public override void                    OnGameBreak                 ()
    {
        return;
    }

    public override int                     GetCurrentStep              ()
    {
        return m_CurrentTime;
    }

    public override int                     GetPlayerProgression        ()
    {
        return m_GameManager.ScoreTeamA;
    }

    public override int                     GetEnemyProgression         ()
    {
        return m_GameManager.ScoreTeamB;
    }

    public override string                  GetCurrentStateText         ()
    {
        // There are fixed labels for two-period and four-period modes. Any other mode value, or a
        // period past the labels, falls back to the base text.
        if (m_GameModeManager.ModeValue > 1)
        {
            if (m_GameModeManager.ModeValue == 2)
            {
                if (m_CurrentTime < 1)
                    return "上半场";
                else
                    return "下半场";
            }
            else if (m_GameModeManager.ModeValue == 4)
            {
                switch (m_CurrentTime)
                {
                    case 0:
                        return "第 1 节";
                    case 1:
                        return "第 2 节";
                    case 2:
                        return "第 3 节";
                    case 3:
                        return "第 4 节";
                }
            }
        }

        return base.GetCurrentStateText();
    }

    public override int GetRewardXP(MatchResult _Result)
    {
        // E.g. a win with Team A on 3 gives 10 + 3 = 13. Any other result, a draw included, gives
        // 1 + 3 = 4.
        int xp = _Result == MatchResult.Success ? c_WinXP : c_LoseXP;
        return xp + m_GameManager.ScoreTeamA;
    }
}
