/*
 * Counts yards, touchdowns and tackles for the player on the same object by listening to its
 * MoveSystem and to the shared Ball.
 */
using UnityEngine;

public class StatsRecorder : MonoBehaviour
{
	private MoveSystem	m_MoveSystem;
	private Player		m_Player;
	private Ball		m_Ball;

	public StatsInfo	m_Stats;

	private float m_pickUpBallAt = 0f;

	private void Awake()
	{
		m_Player = GetComponent<Player>();
		m_MoveSystem = GetComponent<MoveSystem>();
		m_Ball = SingletonMB<Ball>.Instance;

		m_MoveSystem.OnTackleOpponent += OnTackle;
		m_Ball.OnTouchDown += OnTouchDown;
		m_Ball.OnBallHolderChange += OnBallHolderChange;
	}

	private void OnBallHolderChange(Player _Holder, Player _LastHolder, float _YardPosition)
	{
		if(m_Player == _Holder)
		{
			m_pickUpBallAt = _YardPosition;
		}
		
		if(m_Player == _LastHolder)
		{
			// Yards are the run from pickup to loss, clamped to 0..100: picked up at 20 and lost
			// at 55 adds 35, while lost at 10 adds 0. The holder branch runs first, so a player
			// who is both holder and last holder adds 0.
			float gainOfYards = _YardPosition - m_pickUpBallAt;
			m_Stats.m_Yards += Mathf.Clamp(gainOfYards, 0, 100);
			m_pickUpBallAt = 0;
		}
	}

	private void OnTouchDown(Team _Team, Player _Scorer)
	{
		if(m_Player == _Scorer)
		{
			++m_Stats.m_TouchDown;
		}
	}

	private void OnTackle()
	{
		++m_Stats.m_Tackle;
	}
}
