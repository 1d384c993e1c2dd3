/*
 * Holds a knockout tournament's persisted state: the current round, whether a bracket exists, and
 * one PersistentTeamInfos per entrant.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TournamentInfos {

	public PersistentVariable<int> m_Step;
	PersistentVariable<bool> m_Initialized;
	public List<PersistentTeamInfos> m_Teams;

	public TournamentInfos() {

	}

	public int Step {
		get { return m_Step.Value; }
		set { m_Step.Value = value; }
	}
	public bool Initialized {
		get { return m_Initialized.Value; }
		set { m_Initialized.Value = value; }
	}
	public void Load(int _TournamentSteps) {
		// The entrant count doubles with each round, so 4 steps give 16 teams. When the stored
		// step already equals the round count, the finished bracket is marked uninitialized so the
		// next start rebuilds it.
		int maxTeams = (int)Mathf.Pow(2, _TournamentSteps);
		m_Initialized = new PersistentVariable<bool>("tournamentInit", false);
		m_Step = new PersistentVariable<int>( "tournamentStep", -1 );
		m_Teams = new List<PersistentTeamInfos>(maxTeams);
		for ( int i = 0; i < maxTeams; i++ ) {
			m_Teams.Add( new PersistentTeamInfos( i ) );
		}
		if (Step == _TournamentSteps)
			Initialized = false;
	}

	public void Show() {
		Debug.LogError("Tournament step ["+Step+"]");
		for ( int i = 0; i < m_Teams.Count; i++ ) {
			Debug.LogError( m_Teams[i] );
		}
	}
}
