/*
 * Keeps a capped list of recent matches in PlayerPrefs and derives a win rate from it. Awake loads
 * the stored list, then subscribes to PlayerManager.OnTeamCreated, which opens and saves a new
 * Match, and to GameManager.OnGameOver, which writes the phase and both scores into that same
 * match and saves again. Each Match is serialized with JsonUtility, and the pieces are joined with
 * '|' under one key; loading splits on that character and skips entries that parse to null.
 * Quitting while a match is open records it as a forfeit.
 */
using System.Collections.Generic;
using Managers;
using UnityEngine;
using UnityEngine.Events;

namespace History
{
    public class HistoryManager : SingletonMB<HistoryManager>
    {
        #region Members

        [SerializeField] private List<Match> m_MatchHistory;

        /// <summary>
        /// Upper bound on stored matches; only a count strictly above it triggers removal of the
        /// oldest entries.
        /// </summary>
        [SerializeField] private int m_HistoryMaxLenght = 5;

        /// <summary>
        /// The Match appended by the latest team creation; OnGameOver and OnApplicationQuit update
        /// this object and then save the whole list.
        /// </summary>
        private Match m_CurrentMatch;

        private GameManager m_GameManager;
        private PlayerManager m_PlayerManager;

        private string c_MatchHistoryPrefKey = "historySave";

        #endregion
        
        #region Props

        public List<Match> MatchHistory
        {
            get { return m_MatchHistory; }
            set
            {
                m_MatchHistory = value;
                // Trims the oldest entries until the list is back to the maximum.
                while (GetHistoryCapacity() == Capacity.Overflowed)
                {
                    m_MatchHistory.RemoveAt(0);
                    // Saves after each removal, so the stored string matches the trimmed list,
                    // including during the load in Awake.
                    SaveMatchHistory(m_MatchHistory);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Empty is checked before any size test, Full means exactly the maximum, and Overflowed
        /// means strictly above it. With a maximum of 5, counts 0, 3, 5 and 6 give Empty,
        /// StillAvailable, Full and Overflowed.
        /// </summary>
        public Capacity GetHistoryCapacity()
        {
            if (m_MatchHistory.Count == 0)
                return Capacity.Empty;
            if (m_MatchHistory.Count == m_HistoryMaxLenght)
                return Capacity.Full;
            if (m_MatchHistory.Count > m_HistoryMaxLenght)
                return Capacity.Overflowed;

            return Capacity.StillAvailable;
        }

        private void Awake()
        {
            MatchHistory = LoadMatchHistory();

            m_GameManager = GameManager.Instance;
            m_PlayerManager = PlayerManager.Instance;
            m_PlayerManager.OnTeamCreated += OnTeamCreated;
            m_GameManager.OnGameOver += OnGameOver;
        }

        private void OnGameOver(GamePhase _GamePhase)
        {
            m_CurrentMatch.AssignMatchResult(_GamePhase, m_GameManager.ScoreTeamA, m_GameManager.ScoreTeamB);
            SaveMatchHistory(MatchHistory);
        }

        private void OnTeamCreated()
        {
            m_CurrentMatch = new Match();
            // The match enters the history and is saved at team creation, before any result, so an
            // unfinished match still takes a slot; the oldest match makes room for it.
            MatchHistory.Add(m_CurrentMatch);
            if (GetHistoryCapacity() == Capacity.Overflowed)
                MatchHistory.RemoveAt(0);
            m_CurrentMatch.AssignMatchEntry(m_PlayerManager.m_TeamAInfos, m_PlayerManager.m_TeamBInfos);
            SaveMatchHistory(MatchHistory);
        }

        private void SaveMatchHistory(List<Match> _MatchHistory)
        {
            string saveStr = string.Empty;

            for (int i = 0; i < _MatchHistory.Count; i++)
            {
                string matchStr = JsonUtility.ToJson(_MatchHistory[i]);
                saveStr += matchStr;

                // The separator goes only between entries, so a single match is stored as plain
                // JSON and an empty list is stored as an empty string.
                if (i < _MatchHistory.Count - 1)
                    saveStr += "|";
            }

            PlayerPrefs.SetString(c_MatchHistoryPrefKey, saveStr);
        }

        private List<Match> LoadMatchHistory()
        {
            List<Match> history = new List<Match>();
            if (!PlayerPrefs.HasKey(c_MatchHistoryPrefKey))
                return history;

            string loadStr = PlayerPrefs.GetString(c_MatchHistoryPrefKey);
            // Splitting works because the separator is only ever written between whole JSON
            // entries.
            string[] matchesStr = loadStr.Split('|');

            foreach (string matchStr in matchesStr)
            {
                Match eachMatch = JsonUtility.FromJson<Match>(matchStr);
                if (eachMatch != null)
                    history.Add(eachMatch);
            }

            return history;
        }

        /// <summary>
        /// Only completed matches count, and a Forfeit lowers the rate because only Success adds a
        /// win. For example, 4 completed matches with 3 Success give 0.75. With no completed match
        /// the rate stays 0, so there is no division by zero.
        /// </summary>
        public float GetHistoryWinRate()
        {
            float winRate = 0;
            if (GetHistoryCapacity() != Capacity.Empty)
            {
                float winTotal = 0;
                float matchTotal = 0;
                for (int i = 0; i < MatchHistory.Count; i++)
                {
                    if (MatchHistory[i].IsCompleted)
                    {
                        matchTotal++;
                        
                        if (MatchHistory[i].Result == MatchResult.Success)
                            winTotal++;
                    }
                }
                
                if (matchTotal > 0)
                    winRate = winTotal / matchTotal;
            }

            return winRate;
        }

        /// <summary>
        /// Reached from the component's context menu in the editor; it removes both the stored key
        /// and the list in memory.
        /// </summary>
        [ContextMenu("Clear History")]
        private void ClearHistory()
        {
            PlayerPrefs.DeleteKey(c_MatchHistoryPrefKey);
            m_MatchHistory.Clear();
        }

        private void OnApplicationQuit()
        {
            // Only an open match is touched, so a match already marked completed keeps its result.
            if (m_CurrentMatch != null && !m_CurrentMatch.IsCompleted)
            {
                m_CurrentMatch.Result = MatchResult.Forfeit;
                m_CurrentMatch.IsCompleted = true;
                SaveMatchHistory(MatchHistory);
            }
        }

        #endregion
    }
}
