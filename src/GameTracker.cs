/*
 * Counts football events within each round for the human player and for both teams, and keeps
 * lifetime counters in static persistent variables. Each KICKOFF creates fresh entities and
 * subscribes to every player's move system. While m_Playing is true, Update accumulates possession
 * time, and ball holder changes, bumps and interceptions increment the counters. A touchdown ends
 * the round: it updates the round win streaks, unsubscribes the players, raises
 * OnMatchStatsTracked with the three entities, then adds the round's counts to the lifetime
 * totals. Match results and match streaks come separately from OnGameOver.
 */
using UnityEngine;
using UnityEngine.Events;
using Managers;
using GameAnalyticsSDK;
using System.Collections.Generic;

/// <summary>
/// Holds one round's counters for either the human player or a team. Fresh instances replace the
/// old ones at each kickoff.
/// </summary>
[System.Serializable]
public class TrackedFootballEntity
{
	public int m_Bumps;
	public int m_Dodges;
	public int m_LostBalls;
	public int m_Interceptions;
	public int m_Touchdowns;
	/// <summary>
	/// Updated only for the human player, from carries clamped to 0 to 100 yards each.
	/// </summary>
	public float m_Yards;

	/// <summary>
	/// Left at 0 by GameTracker; GATracker computes it from the possession times.
	/// </summary>
	public float m_BallPossessionPercent;
	/// <summary>
	/// Seconds the ball was held, accumulated per frame in Update.
	/// </summary>
	public float m_BallPossessionTime;
}

public class GameTracker : SingletonMB<GameTracker>
{
	/// <summary>
	/// Seconds with no ball holder while m_Playing is true. Nothing in this class resets it, so it
	/// sums over all rounds.
	/// </summary>
	[SerializeField]
	private float m_BallOnCenter;
	/// <summary>
	/// Serialized so the current round's values show in the inspector. These objects are replaced
	/// at each kickoff.
	/// </summary>
	[SerializeField]
	private TrackedFootballEntity m_PlayerTracking;
	[SerializeField]
	private TrackedFootballEntity m_TeamATracking;
	[SerializeField]
	private TrackedFootballEntity m_TeamBTracking;

	/// <summary>
	/// Captured at kickoff. UntrackPlayers walks this same list, so it removes handlers from the
	/// players TrackPlayers subscribed.
	/// </summary>
	private List<Player> m_TrackedPlayers;
	/// <summary>
	/// Gates possession timing in Update. It is true from TrackPlayers until UntrackPlayers.
	/// </summary>
	private bool m_Playing;

	private const int c_DefaultNbMatchPlayed = 0;
	private const string c_NbMatchPlayedPrefKey = "nbMatchPlayed";
	/// <summary>
	/// Each static variable is created lazily by its property. NbRoundPlayed and NbMatchPlayed
	/// create it in both getter and setter; the other properties create it only in the getter.
	/// Every write to those others here comes through ++, += or a comparison that reads the getter
	/// first.
	/// </summary>
	public static PersistentVariable<int> s_PersistentNbMatchPlayed;

	private const int c_DefaultNbMatchVictory = 0;
	private const string c_NbMatchVictoryPrefKey = "nbMatchVictory";
	public static PersistentVariable<int> s_PersistentNbMatchVictory;

	private const int c_DefaultNbVictory = 0;
	private const string c_NbVictoryPrefKey = "nbVictory";
	public static PersistentVariable<int> s_PersistentNbVictory;

	private const int c_DefaultNbTouchDown = 0;
	private const string c_NbTouchDownPrefKey = "nbTouchdowns";
	public static PersistentVariable<int> s_PersistentNbTouchDown;

	private const int c_DefaultNbTouchDownTeamTaken = 0;
	private const string c_NbTouchDownTeamTakenPrefKey = "nbTouchdownsTeamTaken";
	public static PersistentVariable<int> s_PersistentNbTouchDownTeamTaken;

	private const int c_DefaultNbTouchDownTeamScored = 0;
	private const string c_NbTouchDownTeamScoredPrefKey = "nbTouchdownsTeamScored";
	public static PersistentVariable<int> s_PersistentNbTouchDownTeamScored;

	private const int c_DefaultNbYards = 0;
	private const string c_NbYardsPrefKey = "nbYards";
	public static PersistentVariable<int> s_PersistentNbYards;

	private const int c_DefaultNbTackles = 0;
	private const string c_NbTacklesPrefKey = "nbTackles";
	public static PersistentVariable<int> s_PersistentNbTackles;

	private const int c_DefaultNbBestRoundWinStreak = 0;
	private const string c_NbBestRoundWinStreakPrefKey = "nbBestRoundWinStreak";
	public static PersistentVariable<int> s_PersistentNbBestRoundWinStreak;

	private const int c_DefaultNbBestMatchWinStreak = 0;
	private const string c_NbBestMatchWinStreakPrefKey = "nbBestMatchWinStreak";
	public static PersistentVariable<int> s_PersistentNbBestMatchWinStreak;

	private const int c_DefaultNbCurrentRoundWinStreak = 0;
	private const string c_NbCurrentRoundWinStreakPrefKey = "nbCurrentRoundWinStreak";
	public static PersistentVariable<int> s_PersistentNbCurrentRoundWinStreak;

	private const int c_DefaultNbCurrentMatchWinStreak = 0;
	private const string c_NbCurrentMatchWinStreakPrefKey = "nbCurrentMatchWinStreak";
	public static PersistentVariable<int> s_PersistentNbCurrentMatchWinStreak;

	private const int c_DefaultNbKickOff = 0;
	private const string c_NbKickOffPrefKey = "nbKickOff";
	/// <summary>
	/// Backs NbRoundPlayed: every kickoff counts as a round.
	/// </summary>
	public static PersistentVariable<int> s_PersistentNbKickOff;

	private Ball	m_Ball;
	/// <summary>
	/// Yard position where the human player picked up the ball. It is set back to 0 when they lose
	/// it.
	/// </summary>
	private float	m_PickUpBallAt;

	/// <summary>
	/// Starts as a no-op, so invoking it on a touchdown with no subscribers does nothing.
	/// </summary>
	public UnityAction<TrackedFootballEntity, TrackedFootballEntity, TrackedFootballEntity> OnMatchStatsTracked = (TrackedFootballEntity _Player, TrackedFootballEntity _TeamA, TrackedFootballEntity _TeamB) =>
	{
		// Nothing, default function.
	};

	#region Data Properties & Methods
	public int NbRoundPlayed
	{
		get
		{
			// Created on first access, whether read or write.
			if (s_PersistentNbKickOff == null)
				s_PersistentNbKickOff = new PersistentVariable<int>(c_NbKickOffPrefKey, c_DefaultNbKickOff);
			return s_PersistentNbKickOff.Value;
		}
		set
		{
			if (s_PersistentNbKickOff == null)
				s_PersistentNbKickOff = new PersistentVariable<int>(c_NbKickOffPrefKey, c_DefaultNbKickOff);
			s_PersistentNbKickOff.Value = value;
		}
	}

	/// <summary>
	/// Gives a percentage, or -1 as a sentinel when no rounds are recorded. Example: 3 victories in
	/// 4 rounds gives 75.
	/// </summary>
	public float RoundWinRate
	{
		get
		{
			if (NbRoundPlayed > 0)
				return ((float)NbRoundVictory / (float)NbRoundPlayed * 100f);
			return -1f;
		}
	}

	public int NbRoundVictory
	{
		get
		{
			if (s_PersistentNbVictory == null)
				s_PersistentNbVictory = new PersistentVariable<int>(c_NbVictoryPrefKey, c_DefaultNbVictory);
			return s_PersistentNbVictory.Value;
		}
		set
		{
			s_PersistentNbVictory.Value = value;
		}
	}

	public int NbBestRoundWinStreak
	{
		get
		{
			if (s_PersistentNbBestRoundWinStreak == null)
				s_PersistentNbBestRoundWinStreak = new PersistentVariable<int>(
					c_NbBestRoundWinStreakPrefKey,
					 c_DefaultNbBestRoundWinStreak);
			return s_PersistentNbBestRoundWinStreak.Value;
		}
		set
		{
			s_PersistentNbBestRoundWinStreak.Value = value;
		}
	}

	public int NbMatchPlayed
	{
		get
		{
			if (s_PersistentNbMatchPlayed == null)
				s_PersistentNbMatchPlayed = new PersistentVariable<int>(c_NbMatchPlayedPrefKey, c_DefaultNbMatchPlayed);
			return s_PersistentNbMatchPlayed.Value;
		}
		set
		{
			if (s_PersistentNbMatchPlayed == null)
				s_PersistentNbMatchPlayed = new PersistentVariable<int>(c_NbMatchPlayedPrefKey, c_DefaultNbMatchPlayed);
			s_PersistentNbMatchPlayed.Value = value;
		}
	}

	public int NbMatchVictory
	{
		get
		{
			if (s_PersistentNbMatchVictory == null)
				s_PersistentNbMatchVictory = new PersistentVariable<int>(
					c_NbMatchVictoryPrefKey,
					 c_DefaultNbMatchVictory);
			return s_PersistentNbMatchVictory.Value;
		}
		set
		{
			s_PersistentNbMatchVictory.Value = value;
		}
	}

	public int NbBestMatchWinStreak
	{
		get
		{
			if (s_PersistentNbBestMatchWinStreak == null)
				s_PersistentNbBestMatchWinStreak = new PersistentVariable<int>(
					c_NbBestMatchWinStreakPrefKey,
					 c_DefaultNbBestMatchWinStreak);
			return s_PersistentNbBestMatchWinStreak.Value;
		}
		set
		{
			s_PersistentNbBestMatchWinStreak.Value = value;
		}
	}

	public int NbTouchdownsTeamScored
	{
		get
		{
			if (s_PersistentNbTouchDownTeamScored == null)
				s_PersistentNbTouchDownTeamScored = new PersistentVariable<int>(
					c_NbTouchDownTeamScoredPrefKey,
					c_DefaultNbTouchDownTeamScored);
			return s_PersistentNbTouchDownTeamScored.Value;
		}
		set
		{
			s_PersistentNbTouchDownTeamScored.Value = value;
		}
	}

	public int NbTouchdownsTeamTaken
	{
		get
		{
			if (s_PersistentNbTouchDownTeamTaken == null)
				s_PersistentNbTouchDownTeamTaken = new PersistentVariable<int>(
					c_NbTouchDownTeamTakenPrefKey,
					c_DefaultNbTouchDownTeamTaken);
			return s_PersistentNbTouchDownTeamTaken.Value;
		}
		set
		{
			s_PersistentNbTouchDownTeamTaken.Value = value;
		}
	}

	public int NbTouchdowns
	{
		get
		{
			if (s_PersistentNbTouchDown == null)
				s_PersistentNbTouchDown = new PersistentVariable<int>(c_NbTouchDownPrefKey, c_DefaultNbTouchDown);
			return s_PersistentNbTouchDown.Value;
		}
		set
		{
			s_PersistentNbTouchDown.Value = value;
		}
	}

	public int NbYards
	{
		get
		{
			if (s_PersistentNbYards == null)
				s_PersistentNbYards = new PersistentVariable<int>(c_NbYardsPrefKey, c_DefaultNbYards);
			return s_PersistentNbYards.Value;
		}
		set
		{
			s_PersistentNbYards.Value = value;
		}
	}

	public int NbTackles
	{
		get
		{
			if (s_PersistentNbTackles == null)
				s_PersistentNbTackles = new PersistentVariable<int>(c_NbTacklesPrefKey, c_DefaultNbTackles);
			return s_PersistentNbTackles.Value;
		}
		set
		{
			s_PersistentNbTackles.Value = value;
		}
	}

	public int NbCurrentRoundWinStreak
	{
		get
		{
			if (s_PersistentNbCurrentRoundWinStreak == null)
				s_PersistentNbCurrentRoundWinStreak = new PersistentVariable<int>(
					c_NbCurrentRoundWinStreakPrefKey,
					 c_DefaultNbCurrentRoundWinStreak);
			return s_PersistentNbCurrentRoundWinStreak.Value;
		}
		set
		{
			s_PersistentNbCurrentRoundWinStreak.Value = value;
		}
	}

	public int NbCurrentMatchWinStreak
	{
		get
		{
			if (s_PersistentNbCurrentMatchWinStreak == null)
				s_PersistentNbCurrentMatchWinStreak = new PersistentVariable<int>(
					c_NbCurrentMatchWinStreakPrefKey,
					 c_DefaultNbCurrentMatchWinStreak);
			return s_PersistentNbCurrentMatchWinStreak.Value;
		}
		set
		{
			s_PersistentNbCurrentMatchWinStreak.Value = value;
		}
	}


	#endregion Data Properties & Methods

	#region MenuStats
	/// <summary>
	/// Gives a percentage, or -1 when no matches are recorded. Example: 2 victories in 8 matches
	/// gives 25.
	/// </summary>
	public float MatchWinRate
	{
		get
		{
			if (NbMatchPlayed > 0)
				return ((float)NbMatchVictory / (float)NbMatchPlayed * 100f);
			return -1f;
		}
	}

	/// <summary>
	/// Per-match averages use the lifetime totals and return -1 when no matches are recorded.
	/// Example: 10 touchdowns over 4 matches gives 2.5.
	/// </summary>
	public float NbTouchdownPerMatch
	{
		get
		{
			if (NbMatchPlayed > 0)
				return ((float)NbTouchdowns / (float)NbMatchPlayed);
			return -1f;
		}
	}

	public float NbTacklePerMatch
	{
		get
		{
			if (NbMatchPlayed > 0)
				return ((float)NbTackles / (float)NbMatchPlayed);
			return -1f;
		}
	}

	public float NbYardsPerMatch
	{
		get
		{
			if (NbMatchPlayed > 0)
				return ((float)NbYards / (float)NbMatchPlayed);
			return -1f;
		}
	}

	/// <summary>
	/// Per-round averages divide by the kickoff count and return -1 before the first kickoff.
	/// </summary>
	public float NbTouchdownPerRound
	{
		get
		{
			if (NbRoundPlayed > 0)
				return ((float)NbTouchdowns / (float)NbRoundPlayed);
			return -1f;
		}
	}

	public float NbTacklePerRound
	{
		get
		{
			if (NbRoundPlayed > 0)
				return ((float)NbTackles / (float)NbRoundPlayed);
			return -1f;
		}
	}

	public float NbYardsPerRound
	{
		get
		{
			if (NbRoundPlayed > 0)
				return ((float)NbYards / (float)NbRoundPlayed);
			return -1f;
		}
	}
	#endregion MenuStats

	[ContextMenu("Reset Player Prefs")]
	public void ResetUserStats()
	{
		// Unity's DeleteAll removes every PlayerPrefs key, not only these stats.
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Only the played counts change; the victory counts stay as they are. With 0 victories, both
	/// win rates become 0.
	/// </summary>
	[ContextMenu("Set Matches Played to 6")]
	public void Play6Matches()
	{
		NbRoundPlayed = 6;
		NbMatchPlayed = 6;
	}

	private void Awake()
	{
		m_Ball = Ball.Instance;

		FSMManager.Instance.onGamePhaseChanged += this.OnGamePhaseChanged;

		GameManager.Instance.OnGameOver += this.OnGameOver;
		m_Ball.OnTouchDown += this.OnTouchDown;
		m_Ball.OnBallHolderChange += this.OnBallHolderChange;

		// Update counts nothing until the first kickoff calls TrackPlayers.
		m_Playing = false;
	}

	/// <summary>
	/// SUCCESS extends the match streak, raises the best streak if it is passed, and counts a
	/// victory. FAILURE saves the best streak before resetting the current one. Example: with best
	/// 2 and current 2, a win makes both 3, and a later loss leaves best 3 and current 0. Other
	/// phases are ignored, and matches played are counted at GAME instead.
	/// </summary>
	private void OnGameOver(GamePhase _GamePhase)
	{
		if (_GamePhase == GamePhase.SUCCESS)
		{
			NbCurrentMatchWinStreak++;

			//win
			if (NbBestMatchWinStreak < NbCurrentMatchWinStreak)
				NbBestMatchWinStreak = NbCurrentMatchWinStreak;
			NbMatchVictory++;
		}
		if (_GamePhase == GamePhase.FAILURE)
		{
			if (NbBestMatchWinStreak < NbCurrentMatchWinStreak)
				NbBestMatchWinStreak = NbCurrentMatchWinStreak;
			NbCurrentMatchWinStreak = 0;
		}
	}

	private void OnGamePhaseChanged(GamePhase _GamePhase) {
		if (_GamePhase == GamePhase.GAME)
			NbMatchPlayed++;
		if (_GamePhase == GamePhase.KICKOFF) {
			NbRoundPlayed++;

			// The fresh entities must exist before TrackPlayers, so that bump and intercept events
			// land on this round's counters.
			InitTrackingData();
			m_TrackedPlayers = PlayerManager.Instance.GetPlayers();
			TrackPlayers();
		}
	}

	/// <summary>
	/// If there was a previous holder, their team loses a ball. If that holder was human, the
	/// distance from the pickup point is added to yards, clamped to 0 to 100. Example: a pickup at
	/// 20 lost at 45 adds 25, and one lost at 15 adds 0. A new human holder then records their
	/// pickup position.
	/// </summary>
	private void OnBallHolderChange(Player _Holder, Player _LastHolder, float _YardPosition)
	{
		if (_LastHolder != null)
		{
			GetTeam(_LastHolder.Team).m_LostBalls++;
			if (_LastHolder.PlayerType == PlayerType.Human)
			{
				m_PlayerTracking.m_LostBalls++;

				float carriedDistance = _YardPosition - m_PickUpBallAt;
				m_PlayerTracking.m_Yards += Mathf.Clamp(carriedDistance, 0f, 100f);
				m_PickUpBallAt = 0;
			}
		}
		if (_Holder != null && _Holder.PlayerType == PlayerType.Human)
			m_PickUpBallAt = _YardPosition;
	}

	/// <summary>
	/// Team A's touchdowns count as round wins and Team B's as losses, with streaks handled like
	/// OnGameOver.
	/// </summary>
	private void OnTouchDown(Team _Team, Player _Scorer)
	{
		GetTeam(_Team).m_Touchdowns++;
		if (_Scorer != null && _Scorer.PlayerType == PlayerType.Human)
			m_PlayerTracking.m_Touchdowns++;

		//RoundInfos
		//Win
		if (_Team == Team.A)
		{
			NbCurrentRoundWinStreak++;

			if (NbBestRoundWinStreak < NbCurrentRoundWinStreak)
				NbBestRoundWinStreak = NbCurrentRoundWinStreak;

			NbRoundVictory++;
		}

		//lose
		if (_Team == Team.B)
		{
			if (NbBestRoundWinStreak < NbCurrentRoundWinStreak)
				NbBestRoundWinStreak = NbCurrentRoundWinStreak;

			NbCurrentRoundWinStreak = 0;
		}

		// Unsubscribing also clears m_Playing, so possession stops before the stats are sent.
		// SavePersistentStats then reads the same entities that were sent.
		UntrackPlayers();
		OnMatchStatsTracked(m_PlayerTracking, m_TeamATracking, m_TeamBTracking);
		SavePersistentStats();
	}

	private void SavePersistentStats()
	{
		// Adds this round's counts to the lifetime totals. The player's bumps count as tackles,
		// and yards are rounded to an int, e.g. 12.6 becomes 13.
		NbTouchdowns += m_PlayerTracking.m_Touchdowns;
		NbTouchdownsTeamScored += m_TeamATracking.m_Touchdowns;
		NbTouchdownsTeamTaken += m_TeamBTracking.m_Touchdowns;
		NbTackles += m_PlayerTracking.m_Bumps;
		NbYards += Mathf.RoundToInt(m_PlayerTracking.m_Yards);
	}

	private TrackedFootballEntity GetTeam(Team _Team)
	{
		// Any value other than Team.A maps to team B's entity.
		return ((_Team == Team.A) ? m_TeamATracking : m_TeamBTracking);
	}

	private void InitTrackingData()
	{
		m_PlayerTracking = new TrackedFootballEntity();
		m_TeamATracking = new TrackedFootballEntity();
		m_TeamBTracking = new TrackedFootballEntity();
	}

	private void TrackPlayers()
	{
		m_Playing = true;
		// Each handler added here must be removed by UntrackPlayers on the same list.
		for (int i = 0; i < m_TrackedPlayers.Count; i++)
		{
			m_TrackedPlayers[i].m_MoveSystem.OnInterceptBall += this.OnInterceptBall;
			m_TrackedPlayers[i].m_MoveSystem.OnBumpEnemy += this.OnBumpEnemy;
		}
	}

	private void UntrackPlayers()
	{
		m_Playing = false;
		for (int i = 0; i < m_TrackedPlayers.Count; i++)
		{
			m_TrackedPlayers[i].m_MoveSystem.OnInterceptBall -= this.OnInterceptBall;
			m_TrackedPlayers[i].m_MoveSystem.OnBumpEnemy -= this.OnBumpEnemy;
		}
	}

	/// <summary>
	/// Each frame while playing, adds deltaTime to the holder's team and, if the holder is human,
	/// to the player as well. Time with no holder goes to m_BallOnCenter.
	/// </summary>
	private void Update()
	{
		if (m_Playing)
		{
			if (m_Ball.Holder != null)
			{
				GetTeam(m_Ball.Holder.Team).m_BallPossessionTime += Time.deltaTime;

				if (m_Ball.Holder.PlayerType == PlayerType.Human)
					m_PlayerTracking.m_BallPossessionTime += Time.deltaTime;
			}
			else
			{
				m_BallOnCenter += Time.deltaTime;
			}
		}
	}

	private void OnBumpEnemy(Player _Player)
	{
		// The team counter always increments; the player counter increments too when this player
		// is human.
		GetTeam(_Player.Team).m_Bumps++;
		if (_Player.PlayerType == PlayerType.Human)
			m_PlayerTracking.m_Bumps++;
	}

	private void OnInterceptBall(Player _Player)
	{
		GetTeam(_Player.Team).m_Interceptions++;
		if (_Player.PlayerType == PlayerType.Human)
			m_PlayerTracking.m_Interceptions++;
	}
}
