/*
 * Sends match statistics and equipped cosmetics to GameAnalytics as design events. Awake
 * subscribes to game phase changes and to GameTracker's OnMatchStatsTracked. When GameTracker
 * raises that event after a touchdown, the player and team entities are stored and
 * SendMatchStatistics reports the scores, each entity's counters and the inventory choices. The
 * overtime phase sends a single event of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using Managers;
using GameAnalyticsSDK;
using History;


public class GATracker : SingletonMB<GATracker>
{
	private GameManager m_GameManager;
	private Ball m_Ball;
	private InventoryManager m_Inventory;

	private TrackedFootballEntity m_PlayerTracking;
	private TrackedFootballEntity m_TeamATracking;
	private TrackedFootballEntity m_TeamBTracking;

	private void Awake()
	{
		m_Inventory = InventoryManager.Instance;
		m_GameManager = GameManager.Instance;
		m_Ball = Ball.Instance;

		FSMManager.Instance.onGamePhaseChanged += this.OnGamePhaseChanged;
		GameTracker.Instance.OnMatchStatsTracked += this.OnMatchStatsTracked;
	}

	/// <summary>
	/// The three entities are stored in fields because SendMatchStatistics reads the fields, not
	/// these parameters.
	/// </summary>
	private void OnMatchStatsTracked(TrackedFootballEntity _Player, TrackedFootballEntity _TeamA, TrackedFootballEntity _TeamB)
	{
		m_PlayerTracking = _Player;
		m_TeamATracking = _TeamA;
		m_TeamBTracking = _TeamB;
		SendMatchStatistics();
	}

	private void OnGamePhaseChanged(GamePhase _GamePhase)
	{
		if (_GamePhase == GamePhase.OVERTIME)
			GameAnalytics.NewDesignEvent("game:goldenGoal");
	}

	private void SendMatchStatistics()
	{
		GameAnalytics.NewDesignEvent("game:score", m_GameManager.ScoreTeamA);
		GameAnalytics.NewDesignEvent("game:enemyScore", m_GameManager.ScoreTeamB);

		// This is the denominator for every possession percent, including the player's. The
		// player's possession time is also counted inside their own team's time.
		float allPossessionTime = m_TeamATracking.m_BallPossessionTime + m_TeamBTracking.m_BallPossessionTime;

		SendTrackedStatistics(ref m_PlayerTracking, "player", allPossessionTime);
		SendTrackedStatistics(ref m_TeamATracking, "teamA", allPossessionTime);
		SendTrackedStatistics(ref m_TeamBTracking, "teamB", allPossessionTime);

		// Each cosmetic is sent twice: once with the ID as the event value and once with the ID in
		// the event name. For example, skin 3 gives "game:ballSkin" with value 3 and also
		// "game:ballSkin:3".
		GameAnalytics.NewDesignEvent("game:ballSkin", m_Inventory.GetBallSkin().SkinID);
		GameAnalytics.NewDesignEvent("game:ballSkin:" + m_Inventory.GetBallSkin().SkinID);
		GameAnalytics.NewDesignEvent("game:color", m_Inventory.GetEquippedID(ShopView.EShopCategory.COLOR));
		GameAnalytics.NewDesignEvent("game:color:" + m_Inventory.GetEquippedID(ShopView.EShopCategory.COLOR));
		GameAnalytics.NewDesignEvent("game:celebration", (int)m_Inventory.GetCelebration().m_CelebrationAnim);
		GameAnalytics.NewDesignEvent("game:celebration:" + (int)m_Inventory.GetCelebration().m_CelebrationAnim);
		GameAnalytics.NewDesignEvent("game:playerSkin", m_Inventory.GetPlayerSkin().ID);
		GameAnalytics.NewDesignEvent("game:playerSkin:" + m_Inventory.GetPlayerSkin().ID);

		PitchData pitch = m_Inventory.GetPitch();
		// A missing pitch is reported as ID 0.
		int pitchID = (pitch == null) ? 0 : pitch.ID;
		GameAnalytics.NewDesignEvent("game:pitch", pitchID);
		GameAnalytics.NewDesignEvent("game:pitch:" + pitchID);
	}

	/// <summary>
	/// The percent is written into the entity object, which is the same object GameTracker holds,
	/// before it is sent.
	/// </summary>
	private void SendTrackedStatistics(ref TrackedFootballEntity _Entity, string _Name, float _PossessionTime)
	{
		GameAnalytics.NewDesignEvent(_Name + ":bumps", _Entity.m_Bumps);
		GameAnalytics.NewDesignEvent(_Name + ":dodges", _Entity.m_Dodges);
		GameAnalytics.NewDesignEvent(_Name + ":lostBalls", _Entity.m_LostBalls);
		GameAnalytics.NewDesignEvent(_Name + ":interceptions", _Entity.m_Interceptions);
		GameAnalytics.NewDesignEvent(_Name + ":touchdowns", _Entity.m_Touchdowns);

		// Example: team A holds the ball for 30 s and team B for 10 s, so the total is 40 and A
		// gets 75 while B gets 25. When the total is 0, float division gives NaN or infinity.
		_Entity.m_BallPossessionPercent = (_Entity.m_BallPossessionTime / _PossessionTime) * 100f;
		GameAnalytics.NewDesignEvent(_Name + ":ballPossessionPercent", _Entity.m_BallPossessionPercent);
	}
}
