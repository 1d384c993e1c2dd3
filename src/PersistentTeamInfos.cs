/*
 * Backs a team's colour, skin, name, rank, step and two scores with PersistentVariable fields
 * instead of the base class's auto-properties, so each TeamInfos property override reads and
 * writes a stored value. The constructor builds every key from the team ID, then derives the rank
 * icon from the stored rank.
 */
using System;
using UnityEngine;

[Serializable]
public class PersistentTeamInfos : TeamInfos
{
	public PersistentVariable<int> m_ColorID;
	public PersistentVariable<int> m_SkinID;
	public PersistentVariable<string> m_Name;
	public PersistentVariable<int> m_Rank;
	public PersistentVariable<int> m_Step;

	public PersistentVariable<int> m_LosingScore;
	public PersistentVariable<int> m_PlayerScore;

	public PersistentTeamInfos(int _ID)
	{
		m_ID = _ID;

		// All keys share this prefix, so ID 2 stores its colour under "tournamentTeam2color"; two
		// instances with the same ID use the same keys.
		string prefKeyPrefix = "tournamentTeam" + _ID;
		m_ColorID	= new PersistentVariable<int>	(prefKeyPrefix + "color", 0);
		m_SkinID	= new PersistentVariable<int>	(prefKeyPrefix + "skin", 0);
		m_Name		= new PersistentVariable<string>(prefKeyPrefix + "name", string.Empty);
		m_Rank		= new PersistentVariable<int>	(prefKeyPrefix + "rank", 0);
		m_Step		= new PersistentVariable<int>	(prefKeyPrefix + "step", 0);
		m_LosingScore = new PersistentVariable<int> (prefKeyPrefix + "losingscore", 0);
		m_PlayerScore = new PersistentVariable<int> (prefKeyPrefix + "playerscore", 0);

		// RankIcon has no stored value, so it is rebuilt here from Rank, which needs m_Rank to
		// have been created above.
		RankIcon = SingletonMB<RankingManager>.Instance.DefineRankSprite(Rank);
	}

	public override int ColorID
	{
		get { return m_ColorID.Value; }
		set { m_ColorID.Value = value; }
	}

	public override int SkinID
	{
		get { return m_SkinID.Value; }
		set { m_SkinID.Value = value; }
	}

	public override string Name
	{
		// The getter maps the stored name to one of two fixed labels, giving the first only when
		// the stored value is "You"; the setter still stores the raw value.
		get {
			if (m_Name.Value == "You"){
				return "己方战队";
			}
			return "敌方战队";
		}
		set { m_Name.Value = value; }
	}

	public override int Rank
	{
		get { return m_Rank.Value; }
		set { m_Rank.Value = value; }
	}

	public override int Step
	{
		get { return m_Step.Value; }
		set { m_Step.Value = value; }
	}

	public int LosingScore
	{
		get { return m_LosingScore.Value; }
		set { m_LosingScore.Value = value; }
	}

	public int PlayerScore
	{
		get { return m_PlayerScore.Value; }
		set { m_PlayerScore.Value = value; }
	}
}
