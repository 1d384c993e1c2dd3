/*
 * Best-of-N series where N is the mode value, and a team needs N/2 + 1 match wins, e.g. 3 of 5.
 * OnGameInit sizes m_SeriesWon to N slots, all None. OnGameOver records each decided match, with
 * Team A filling slots from the front and Team B from the back. Between matches both score and
 * clock are reset. The current step is the number of decided matches.
 */
using UnityEngine;

public class BestOfSeriesMode : GameMode
{
    public int m_PlayerSeries;
    public int m_EnemySeries;
    public Team[] m_SeriesWon;

    public MatchResult m_LastResult;

    private int m_GamesToWin;

    public override bool IsOver()
    {
        return m_PlayerSeries >= m_GamesToWin || m_EnemySeries >= m_GamesToWin;
    }

    public override bool IsWinner(Team _Team)
    {
        switch (_Team)
        {
            case Team.A:
                return m_PlayerSeries >= m_GamesToWin;
            case Team.B:
                return m_EnemySeries >= m_GamesToWin;
            case Team.None:
            default:
                return false;
        }
    }

    public override string GetCurrentStateText()
    {
        // Labels exist only for steps 0 to 4. A mode value of 1, or any other step, falls back to
        // the base text.
        if (m_GameModeManager.ModeValue > 1)
        {
            switch (GetCurrentStep())
            {
                case 0:
                    return "1ST MATCH";
                case 1:
                    return "2ND MATCH";
                case 2:
                    return "3RD MATCH";
                case 3:
                    return "4TH MATCH";
                case 4:
                    return "5TH MATCH";
            }
        }

        return base.GetCurrentStateText();
    }

    public override void OnGameOver()
    {
        base.OnGameOver();

        int diff = m_GameManager.ScoreTeamA - m_GameManager.ScoreTeamB;

        // A draw changes neither count, so the same step is played again.
        if (diff > 0)
        {
            m_SeriesWon[m_PlayerSeries] = Team.A;
            m_PlayerSeries++;
            m_LastResult = MatchResult.Success;
        }
        else if (diff < 0)
        {
            // Team B fills from the end, e.g. its first win in a best of five goes to slot 5 − (0
            // + 1) = 4.
            m_SeriesWon[m_SeriesWon.Length - (m_EnemySeries + 1)] = Team.B;
            m_EnemySeries++;
            m_LastResult = MatchResult.Defeat;
        }
        else
        {
            m_LastResult = MatchResult.Draw;
        }
    }

    public override void OnLoadExtraTime()
    {
        // Takes back one Team B win and clears slot m_GamesToWin − 1 (slot 2 in a best of five)
        // before the base handling.
        m_EnemySeries--;
        m_GamesToWin = (m_GameModeManager.ModeValue / 2) + 1;
        m_SeriesWon[m_GamesToWin - 1] = Team.None;

        base.OnLoadExtraTime();
    }

    public override void OnGameInit()
    {
        base.OnGameInit();

        m_GamesToWin = (m_GameModeManager.ModeValue / 2) + 1;
        m_SeriesWon = new Team[m_GameModeManager.ModeValue];
        for (int i = 0; i < m_SeriesWon.Length; i++)
        {
            m_SeriesWon[i] = Team.None;
        }
    }

    public override void OnGameBreak()
    {
        return;
    }

    public override void OnGameStopBreak()
    {
        m_GameManager.ResetScore();
        m_GameManager.ReloadTime();
    }

    public override int GetCurrentStep()
    {
        return m_PlayerSeries + m_EnemySeries;
    }

    public override int GetPlayerProgression()
    {
        return m_PlayerSeries;
    }

    public override int GetEnemyProgression()
    {
        return m_EnemySeries;
    }

    public MatchResult GetLastResult()
    {
        return m_LastResult;
    }

    public override void GetGameProgress(out int _ScoreA, out int _ScoreB)
    {
        // Series wins are added on top of the current match score.
        base.GetGameProgress(out _ScoreA, out _ScoreB);

        _ScoreA += m_PlayerSeries;
        _ScoreB += m_EnemySeries;
    }
}
