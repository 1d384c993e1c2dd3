/*
 * Records one match for the history: AssignMatchEntry sets up both teams with zero score and an
 * InProgress result when the match starts, and AssignMatchResult later fills in the outcome and
 * scores.
 */
using UnityEngine;
using Managers;

namespace History
{
	[System.Serializable]
	public class Match
	{
		private PlayerManager m_PlayerManager;

		[Header("RESULT")]
		public MatchResult Result;
		public System.DateTime Date;
		public bool IsCompleted = false;

		[Header("TEAMS")]
		public Team TeamAUser;
		public Team TeamBOpponent;

		public void AssignMatchEntry(TeamInfos _TeamA, TeamInfos _TeamB)
		{
			IsCompleted = false;
			Date = System.DateTime.Now;

			// The user's team is always labelled "YOU", while the opponent keeps its own name.
			TeamAUser = new Team()
			{
				Color = _TeamA.ColorData.m_TeamDarkColor,
				Name = "YOU",
				Score = 0,
				Possession = 0,
				Rank = _TeamA.Rank
			};

			TeamBOpponent = new Team()
			{
				Color = _TeamB.ColorData.m_TeamDarkColor,
				Name = _TeamB.Name,
				Score = 0,
				Possession = 0,
				Rank = _TeamB.Rank
			};

			Result = MatchResult.InProgress;
		}

		/// <summary>
		/// Phases other than FAILURE or SUCCESS leave Result unchanged, yet they still store the
		/// scores and set IsCompleted.
		/// </summary>
		public void AssignMatchResult(GamePhase _GamePhase, int _TeamAScore, int _TeamBScore)
		{
			if (_GamePhase == GamePhase.FAILURE)
				Result = MatchResult.Defeat;
			if (_GamePhase == GamePhase.SUCCESS)
				Result = MatchResult.Success;

			TeamAUser.Score = _TeamAScore;
			TeamBOpponent.Score = _TeamBScore;
			IsCompleted = true;
		}
	}
}
