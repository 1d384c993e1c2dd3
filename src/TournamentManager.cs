/*
 * Runs a single-elimination tournament driven by game phase changes. Awake restores
 * TournamentInfos, and each phase change first sets m_ForceLaunchTournamentMode from the player
 * cohort. Starting a game builds or resumes the bracket, a win advances the round and a loss ends
 * the run, the last two only while m_State is not NONE, which returning to the main menu restores.
 * Team 0 of m_Teams is the player's team, and each team's Step is the furthest round it has
 * reached.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

[DefaultExecutionOrder(-50)]
public class TournamentManager : SingletonMB<TournamentManager> {


	public int TournamentSteps = 4;
	public bool m_ForceLaunchTournamentMode = true;

	TournamentInfos m_TournamentInfos;
	public TournamentInfos TournamentInfos {
		get { return m_TournamentInfos; }
		set { m_TournamentInfos = value; }
	}
	public bool m_ShowDebug;
	public EState m_State = EState.NONE;

	Managers.GameManager m_GameManager;
	InventoryManager m_Inventory;
	UserInfo m_UserInfo;

	public enum EState {
		NONE,
		INITIALIZED,
		PLAYING,
		WON,
		LOST,
	}
	public bool IsInTournament { get; private set; }

	void Awake() {
		m_GameManager = SingletonMB<Managers.GameManager>.Instance;
		m_Inventory = SingletonMB<InventoryManager>.Instance;
		m_UserInfo = SingletonMB<UserInfo>.Instance;

		TournamentInfos = new TournamentInfos();
		TournamentInfos.Load(TournamentSteps);

		SingletonMB<FSMManager>.Instance.onGamePhaseChanged += OnGamePhaseChanged;
	}

	void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        string cohort = CyveBex.GetPlayerCohort();
        switch (cohort)
        {
            case "With_AB_TournamentFourQuarters40s":
            case "With_AB_TournamentTwoQuarters60s":
            case "With_AB_Tournament60s":
                m_ForceLaunchTournamentMode = true;
                break;

            default:
                m_ForceLaunchTournamentMode = false;
                break;
        }

        switch (_GamePhase) {
			case GamePhase.GAME:
				if(m_ForceLaunchTournamentMode)
                {
					InitTournament();
					m_State = EState.PLAYING;
					if (m_ShowDebug)
						TournamentInfos.Show();
				}
                break;

			case GamePhase.SUCCESS:
				// The NONE check keeps results of games that did not start a tournament from
				// touching the bracket.
				if ( m_State != EState.NONE) {
					if (m_ShowDebug)
						TournamentInfos.Show();
					MoveUp();
					if (m_ShowDebug)
						TournamentInfos.Show();
				}
				break;

            case GamePhase.TOURNAMENT_VICTORY:

                break;

			case GamePhase.FAILURE:
				if ( m_State != EState.NONE) {
					FailTournament();
					if (m_ShowDebug)
						TournamentInfos.Show();
				}
				break;

			case GamePhase.MAIN_MENU:
				m_State = EState.NONE;
				break;
		}
	}

	void FailTournament() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("tournament:lost");

		m_State = EState.LOST;
		TournamentInfos.Initialized = false;
	}

	void MoveUp() {
		PersistentTeamInfos team = GetCurrentEnemyTeam();
		// Records this match's score on the beaten opponent, which stays at the current step.
		team.LosingScore = m_GameManager.ScoreTeamB;
		team.PlayerScore = m_GameManager.ScoreTeamA;
		
		// FindAll keeps list order, so the pairs are (0,1), (2,3) and so on. The first pair, which
		// holds the player, advances its first team, and every other pair picks a random winner.
		// With 16 teams at step 0, eight teams move to step 1.
		List<PersistentTeamInfos> teams = TournamentInfos.m_Teams.FindAll( x => x.Step == TournamentInfos.Step );
		for ( int i = 0; i < teams.Count; i += 2 ) {
			int winnerOffset = 0;
			if ( i > 0 ) {
				winnerOffset = Random.Range(0, 2);
			}
			teams[i + winnerOffset].Step++;
		}
		TournamentInfos.Step++;

		if ( TournamentInfos.Step == TournamentSteps ) {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("tournament:won");

            m_State = EState.WON;
			TournamentInfos.Initialized = false;
		}
	}

	void InitTournament() {
		if ( TournamentInfos == null )
			TournamentInfos = new TournamentInfos();

		// An existing bracket is resumed, and only an uninitialized one gets fresh random teams
		// and restarts at step 0.
		if ( !TournamentInfos.Initialized ) {

			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("tournament:start");

			CreateTeams();
		}

		CheckTournamentColors();

		PersistentTeamInfos player = TournamentInfos.m_Teams[0];
		player.LoadPlayerData();

		IsInTournament = true;
		m_State = EState.INITIALIZED;
	}

	void CheckTournamentColors() {
		int playerColorID = GetPlayerTeam().ColorID;
		string playerColorFamily = GetPlayerTeam().ColorData.m_ColorFamily;

		for ( int iTeam = 1; iTeam < TournamentInfos.m_Teams.Count; iTeam++ ) {
			string currColorFamily = TournamentInfos.m_Teams[iTeam].ColorData.m_ColorFamily;

			// Opponents that share the player's color ID, or its color family when that is set,
			// get a new random color.
			if ( TournamentInfos.m_Teams[iTeam].ColorID == playerColorID || (playerColorFamily != null && currColorFamily == playerColorFamily) )
				TournamentInfos.m_Teams[iTeam].LoadRandomColor();
		}
	}

	void CreateTeams() {
		for ( int i = 0; i < TournamentInfos.m_Teams.Count; i++ ) {
			TournamentInfos.m_Teams[i].LoadRandomData();
		}
		TournamentInfos.Initialized = true;
		TournamentInfos.Step = 0;
	}

	public PersistentTeamInfos GetCurrentEnemyTeam() {
		return GetEnemyTeam(TournamentInfos.Step);
	}

	public PersistentTeamInfos GetEnemyTeam(int _Step) {
		// For the current round, index 1 is the opponent, because the player's team comes first in
		// list order. For any other round, index 0 returns the first team whose Step equals it.
		// Returns null when too few teams match.
		int index = _Step == TournamentInfos.Step ? 1 : 0;

		List<PersistentTeamInfos> teams = TournamentInfos.m_Teams.FindAll(x => x.Step == _Step);
		if ( teams.Count>index ) {
			return teams[index];
		}

		return null;
	}

	public PersistentTeamInfos GetPlayerTeam() {
		return m_TournamentInfos.m_Teams[0];
	}

	public bool IsOver() {
		// Returns true once Step reaches TournamentSteps, the same value at which MoveUp declares
		// a win.
		return m_TournamentInfos.Step >= TournamentSteps;
	}
}
