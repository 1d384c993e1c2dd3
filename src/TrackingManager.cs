/*
 * Sends analytics events through CyveBex.TrackCustomEvent: match results with their scores, and
 * the keys of equipped items. Each call also writes a debug log.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackingManager : SingletonMB<TrackingManager>
{
    Managers.GameManager m_GameManager;
    /// <summary>
    /// The field is static, so the match count is shared by all instances and restarts at 0 each
    /// run.
    /// </summary>
    static int m_MatchIndex = 0;

    void Awake()
    {
        m_GameManager = Managers.GameManager.Instance;
    }

    public void TrackMatchResult(string _EventName)
    {
        int humanScore = m_GameManager.ScoreTeamA;
        int iaScore = m_GameManager.ScoreTeamB;
        // This is the absolute score gap, so scores of 3 and 5 give 2.
        int scoreDiff = Mathf.Max(humanScore, iaScore) - Mathf.Min(humanScore, iaScore);

        Debug.Log("TrackMatchResult -> [MatchIndex : " + m_MatchIndex + ", HumanScore : " + humanScore + ", IAScore : " + iaScore + ", ScoreDiff : " + scoreDiff + "]");

        Dictionary<string, object> properties = new Dictionary<string, object>()
        {
            { "MatchIndex", m_MatchIndex},
            { "HumanScore", humanScore},
            { "IAScore", iaScore},
            { "ScoreDiff", scoreDiff}
        };

        CyveBex.TrackCustomEvent(_EventName, properties);

        // The index is incremented after sending, so the first tracked match reports index 0.
        m_MatchIndex++;
    }

    public void TrackEquipItem(UnlockableData _Data)
    {
        Debug.Log("TrackEquipItem -> [Key : " + _Data.m_Key + "]");
        Dictionary<string, object> properties = new Dictionary<string, object>()
        {
            { "Key", _Data.m_Key}
        };

        CyveBex.TrackCustomEvent("EquipItem", properties);
    }
}
