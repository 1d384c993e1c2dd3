/*
 * Fills one team slot of a bracket row, and hides the whole slot when the team is null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TournamentMatchEntryTeam : MonoBehaviour 
{
    public TextMeshProUGUI m_TeamName;
    public Image m_TeamIcon;
    public GameObject m_Validated;

    public Color m_PlayerTeamNameColor;
    public Color m_EnemyTeamNameColor;

    public void Load(TeamInfos _Team, bool _Eliminated = false)
    {
        gameObject.SetActive(_Team != null);
        if (_Team != null)
        {
			// m_Validated is optional; when it is set, it follows _Eliminated, which the bracket
			// row sets for won matches.
			if (m_Validated != null)
			{
				m_Validated.SetActive(_Eliminated);
			}

            Debug.Log("text   1111111 = " + _Team.Name);
            m_TeamName.text = _Team.Name;
            var colorData = _Team.ColorData;
            m_TeamIcon.color = colorData.m_TeamMat.color;
			// Team id 0 gets the player name colour, and every other id gets the enemy colour.
			m_TeamName.color = (_Team.m_ID == 0) ? m_PlayerTeamNameColor : m_EnemyTeamNameColor;
            m_TeamIcon.sprite = colorData.m_TeamSprite;
        }
    }
}
