/*
 * Tints the touchdown area of team A or B; any other Team value changes nothing, and each write
 * goes through the renderer's own material instance.
 */
using UnityEngine;

public class PitchBase : MonoBehaviour
{
	[SerializeField] private MeshRenderer	m_TouchdownAreaTeamA;
	[SerializeField] private MeshRenderer	m_TouchdownAreaTeamB;

	public void SetColor(Team _Team, Color _Color)
	{
		switch(_Team)
		{
		case Team.A:
			m_TouchdownAreaTeamA.material.color = _Color;
			break;
		case Team.B:
			m_TouchdownAreaTeamB.material.color = _Color;
			break;
		}
	}
}
