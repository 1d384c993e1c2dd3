/*
 * Holds a team's display data as virtual properties, with colour and skin data looked up from
 * InventoryManager on each read. LoadPlayerData fills it from the user's inventory, name and
 * current rank. LoadRandomData builds an opponent with a random skin, an opponent colour and a
 * rank derived from the user's rank. PersistentTeamInfos overrides the properties to store them.
 */
using UnityEngine;

public class TeamInfos
{
	public int m_ID;

    public virtual string Name { get; set; }
    public virtual int ColorID { get; set; }
    public virtual int SkinID { get; set; }
    public virtual int Rank { get; set; }
    public virtual int Step { get; set; }
	public virtual Sprite RankIcon { get; set; }
    public virtual TeamColorData ColorData { get { return SingletonMB<InventoryManager>.Instance.GetTeamColor(ColorID); } }
    public virtual PlayerSkinData SkinData { get { return SingletonMB<InventoryManager>.Instance.GetPlayerSkin(SkinID); } }

	public override string ToString()
	{
		return "TeamInfo " + m_ID + " of Name " + Name + " [Color " + ColorID + " /Skin " + SkinID + " /Rank " + Rank + " /Step " + Step + "]";
	}

	public virtual void LoadPlayerData()
	{
		var invMgr = SingletonMB<InventoryManager>.Instance;
		UserInfo userInfo = SingletonMB<UserInfo>.Instance;
		RankingInfo currentRank = SingletonMB<RankingManager>.Instance.CurrentRank();

		ColorID = invMgr.GetPlayerTeamColor().ID;

		// The user's stored name is rewritten to one of two fixed labels, keeping the first when
		// it was "You" or already that label, and the team takes that label.
		if(userInfo.Name == "You" || userInfo.Name =="己方战队"){
			userInfo.Name = "己方战队";
		}else{
			userInfo.Name = "敌方战队";
		}

		Name = userInfo.Name;
		SkinID = invMgr.GetPlayerSkin().ID;

		Rank = currentRank.Rank;
		RankIcon = currentRank.SpriteRank;
	}

    public virtual void LoadRandomData()
    {
		var invMgr = SingletonMB<InventoryManager>.Instance;
		RankingInfo currentRank = SingletonMB<RankingManager>.Instance.CurrentRank();

		LoadRandomColor();
		SkinID = invMgr.GetRandomTeamSkin().ID;

		Rank = SingletonMB<RankingManager>.Instance.DefineRankTeamB(currentRank.Rank);
		RankIcon = SingletonMB<RankingManager>.Instance.DefineRankSprite(Rank);

		// The random pick only decides which of the two fixed labels is used.
		string name = RandomizeSuite.RandomizeStringList.instance.GetRandomString(PlayerManager.NamesPool);
		if(name == "You"){
			name = "己方战队";
		}else{
			name = "敌方战队";
		}
		Name = name;
		Step = 0;
    }

	public virtual void LoadRandomColor()
	{
		ColorID = SingletonMB<InventoryManager>.Instance.GetOpponentTeamColor().ID;
	}
}
