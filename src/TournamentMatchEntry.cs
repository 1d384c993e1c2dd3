/*
 * Renders one row of a tournament bracket from its match number and the current tournament step.
 * Comparing _Step with _MatchID chooses the filled or empty design, marks earlier matches as won,
 * and labels the current or a later match with its round. It then fills both team widgets and
 * writes the score only for won matches.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TournamentMatchEntry : MonoBehaviour 
{
    public enum EDisplayType
    {
        FILLED,
        EMPTY 
    }

    [System.Serializable]
    public struct TournamentMatchEntryStyle
    {
        public GameObject m_Background;
        public Image m_Victory;
        public Image m_Quarter;
        public Image m_SemiFinal;
        public Image m_Final;
    }

    [Header("Border")]
    public TournamentMatchEntryStyle m_FilledDesign;
    public TournamentMatchEntryStyle m_EmptyDesign;

    [Header("Core")]
    public TournamentMatchEntryTeam m_TeamAUI;
    public TournamentMatchEntryTeam m_TeamBUI;
    public TextMeshProUGUI m_Score;
    public GameObject m_VSImage;
    public GameObject m_ComingNext;

    [Header("Misc")]
    public GameObject m_VictoryLine;

	public void Load(int _MatchID, int _Step, PersistentTeamInfos _TeamA, PersistentTeamInfos _TeamB)
    {
        // Matches up to the current step are filled and later ones are empty; with _Step 2,
        // matches 1 and 2 are filled and match 3 is empty.
        EDisplayType displayType = _Step >= _MatchID ? EDisplayType.FILLED : EDisplayType.EMPTY;
        // The struct is copied, but its fields refer to scene objects, so toggling them below
        // still affects the chosen design.
        TournamentMatchEntryStyle style = displayType == EDisplayType.FILLED ? m_FilledDesign : m_EmptyDesign;

        m_FilledDesign.m_Background.SetActive(displayType == EDisplayType.FILLED);
        m_EmptyDesign.m_Background.SetActive(displayType == EDisplayType.EMPTY);

        bool isQ = false;
        bool isSF = false;
        bool isF = false;

        // Only matches strictly before the step count as won; with _Step 2 only match 1 is won.
        bool victory = _Step > _MatchID;

        if (!victory)
        {
            // Match numbers 1, 2 and 3 map to the quarter, semi-final and final labels; any other
            // number shows no round label.
            switch (_MatchID)
            {
                case 1: isQ = true; break;

                case 2: isSF = true; break;

                case 3: isF = true; break;
            }
        }

        style.m_Victory.gameObject.SetActive(victory);
        style.m_Quarter.gameObject.SetActive(isQ);
        style.m_SemiFinal.gameObject.SetActive(isSF);
        style.m_Final.gameObject.SetActive(isF);

        m_VictoryLine.gameObject.SetActive(victory);

        // The VS image appears only on the match equal to the step.
        m_VSImage.gameObject.SetActive(_Step == _MatchID);

        m_TeamAUI.Load(_TeamA, victory);
		// Passing null for empty entries makes the team widget deactivate itself.
		m_TeamBUI.Load(displayType == EDisplayType.EMPTY ? null : _TeamB, victory);

        // Both scores come from team B, or 0 when it is null; with PlayerScore 3 and LosingScore
        // 1, a won match shows "3-1".
        int playerTeamScore = (_TeamB == null) ? 0 : _TeamB.PlayerScore;
		int loosingTeamScore = (_TeamB == null) ? 0 : _TeamB.LosingScore;

		if (victory)
        {
            m_Score.text = playerTeamScore.ToString () + "-" + loosingTeamScore.ToString ();
        }
        else
        {
            m_Score.text = string.Empty;
        }

		m_ComingNext.SetActive(displayType == EDisplayType.EMPTY);
	}
}
