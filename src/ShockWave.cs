/*
 * Applies an area bump around a player as soon as it is constructed. It gives a heavy haptic for a
 * human player when vibration is on, bumps the players found within the radius after filtering
 * them by the caster's team, and plays a matching visual effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShockWave
{
	private float m_Radius;
	private float m_Strength;
	private Player m_Player;

	public ShockWave(Player _Player, float _Radius = 60, float _Strength = 70)
	{
		m_Player = _Player;
		m_Radius = _Radius;
		m_Strength = _Strength;

		Activate();
	}

	public void Activate()
	{
		if(SingletonMB<UserInfo>.Instance.IsVibration && m_Player.PlayerType == PlayerType.Human)
		{
			HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Heavy);
		}

		// The squared radius is passed as the distance, so the default 60 becomes 3600.
		float sqrDistance = Mathf.Pow(m_Radius, 2);

		List<Player> players = BehaviourMethods.GetPlayersWithinDistanceFromTarget(m_Player.transform, sqrDistance, m_Player.transform);
		players = BehaviourMethods.RemovePlayersFromTeam(m_Player.Team, players);
		SingletonMB<PlayerManager>.Instance.BumpPlayersAwayFromTarget(players, m_Player.transform, m_Strength);
		SingletonMB<FXManager>.Instance.ShockWave(m_Player.transform, m_Radius, m_Player.PlayerType);
	}
}
