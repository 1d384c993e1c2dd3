/*
 * Turns a persisted XP total into a rank by subtracting each rank's XP cost in order. Once past
 * the last rank, it keeps subtracting the last cost, and each extra step counts as a champion
 * level. EarnXP works out the rank change before adding XP, grants 10 currency on any rank-up and
 * then stores the new total. The XP setter raises OnRankUp when the rank rises, and the view shows
 * the gain.
 */
using System;
using UnityEngine;
using Dalmevan.LevelViews;
using static CyveBex.Internal.Analytics;

public class RankingManager : SingletonMB<RankingManager>
{
    public delegate void OnRankUpEvent(int _NewRank);
    /// <summary>
    /// Called with the new rank plus one. For example, going from rank 2 to rank 3 passes 4.
    /// </summary>
    public OnRankUpEvent OnRankUp;
    #region RANKING VARIABLES
    [Header("RANKING")]
    [SerializeField] private int m_CurrentTotalXP = 0;
    [SerializeField] private int m_CurrentRank = 0;
    public RankData m_RankData = null;
    private RankingInfo m_Final = new RankingInfo();
    #endregion

    #region XP VARIABLES
    private const int c_DefaultXP = 0;
    private const string c_XPPrefKey = "xp";
    /// <summary>
    /// Stored in PlayerPrefs through PersistentVariable under the key "xp", with 0 as the default.
    /// </summary>
    public int XP
    {
        get
        {
            if (s_PersistentXP == null)
            {
                s_PersistentXP = new PersistentVariable<int>(c_XPPrefKey, c_DefaultXP);
            }
            return s_PersistentXP.Value;
        }
        set
        {
            // Reading XP here goes through the getter, which creates s_PersistentXP before the
            // setter writes to it.
            RankingInfo current = Rank(XP);
            s_PersistentXP.Value = value;
            RankingInfo final = Rank(XP);
            if (final.Rank > current.Rank)
            {
                if (OnRankUp != null)
                {
                    OnRankUp(final.Rank + 1);
                }
            }
        }
    }
    /// <summary>
    /// Static, so every instance shares one stored value.
    /// </summary>
    public static PersistentVariable<int> s_PersistentXP;
    [ContextMenu("Reset XP")]
    public void ResetXP() { XP = 0; }
    [ContextMenu("Become Champion")]
    public void BecomeChampion() { XP = 2194; }
    #endregion

    #region HELPERS VARIABLES
    private Managers.GameManager m_GameManager = null;
    private RankingView m_RankingView = null;
    #endregion

    private void Awake()
    {
        m_RankingView = SingletonMB<RankingView>.Instance;
        m_GameManager = SingletonMB<Managers.GameManager>.Instance;
    }

    public void RefreshXP(GamePhase _Gamephase)
    {
        // Any phase other than SUCCESS or FAILURE gives 0 XP, but EarnXP still runs and shows the
        // popup.
        int gainXP = 0;
        switch (_Gamephase)
        {
            case GamePhase.SUCCESS:
                gainXP = m_GameManager.GetXPGain(MatchResult.Success);
                break;
            case GamePhase.FAILURE:
                gainXP = m_GameManager.GetXPGain(MatchResult.Defeat);
                break;
        }
        EarnXP(gainXP, true);
    }
    public void EarnXP(int _GainXP, bool _DisplayPopUp = false)
    {
        // Checked before XP changes, because CheckRankUp needs the old total.
        RankUpInfo rankUp = CheckRankUp(XP, _GainXP);

        if (rankUp.NbRankUp > 0)
        {
            UserInfo userInfos = SingletonMB<UserInfo>.Instance;
            // A flat 10, whether the player gained one rank or several.
            int currency = userInfos.Currency + 10;
            userInfos.SetCurrencyTo(currency, false);
        }

        XP += _GainXP;
        m_RankingView.DisplayEarnXp(rankUp, _DisplayPopUp);
    }
    private RankUpInfo CheckRankUp(int _CurrentXP, int _GainXP)
    {
        RankUpInfo rankUpInfo = new RankUpInfo();
        rankUpInfo.NbXPEarn = _GainXP;
        rankUpInfo.Current = Rank(_CurrentXP);
        int finalXP = _CurrentXP + _GainXP;
        rankUpInfo.Final = Rank(finalXP);
        // The number of ranks crossed. For example, going from rank 1 to rank 3 gives 2.
        rankUpInfo.NbRankUp = rankUpInfo.Final.Rank - rankUpInfo.Current.Rank;

        return rankUpInfo;
    }
    public RankingInfo CurrentRank()
    {
        return Rank(XP);
    }
    /// <summary>
    /// rankingInfo.Xp ends up as the XP left over inside the current rank. Also caches the total XP
    /// and rank in the serialized fields so they show in the inspector.
    /// </summary>
    public RankingInfo Rank(int _XP)
    {
        RankingInfo rankingInfo = new RankingInfo();
        rankingInfo.Xp = _XP;
        rankingInfo.Rank = DefineRank(ref rankingInfo.Xp);

        int last = m_RankData.m_Ranks.Length - 1;
        // From the last rank up, the last rank's name, sprite, cost and colour are reused.
        // ChampionLevel counts the steps past it; for example, with 5 ranks (last = 4), rank 6
        // gives ChampionLevel 2.
        if (rankingInfo.Rank >= last)
        {
            rankingInfo.RankName = m_RankData.m_Ranks[last].m_RankName;
            rankingInfo.SpriteRank = DefineRankSprite(last);
            rankingInfo.XpToReach = XpToReach(last);
            rankingInfo.RankColor = m_RankData.m_Ranks[last].m_RankColor;
            rankingInfo.ChampionLevel = rankingInfo.Rank - last;
        }
        else
        {
            rankingInfo.RankName = m_RankData.m_Ranks[rankingInfo.Rank].m_RankName;
            rankingInfo.SpriteRank = DefineRankSprite(rankingInfo.Rank);
            rankingInfo.XpToReach = XpToReach(rankingInfo.Rank);
            rankingInfo.RankColor = m_RankData.m_Ranks[rankingInfo.Rank].m_RankColor;
            rankingInfo.ChampionLevel = 0;
        }

        // Stores the persisted total, not _XP, whichever total was passed in.
        m_CurrentTotalXP = XP;
        m_CurrentRank = rankingInfo.Rank;

        return rankingInfo;
    }
    public Sprite DefineRankSprite(int _Rank)
    {
        int rank_arrayLength = m_RankData.m_Ranks.Length;
        return _Rank < rank_arrayLength ? m_RankData.m_Ranks[_Rank].m_RankVisual : m_RankData.m_Ranks[rank_arrayLength - 1].m_RankVisual;
    }
    private int XpToReach(int _Rank)
    {
        int rank_arrayLength = m_RankData.m_Ranks.Length;
        return _Rank < rank_arrayLength ? m_RankData.m_Ranks[_Rank].m_XP : m_RankData.m_Ranks[rank_arrayLength - 1].m_XP;
    }
    /// <summary>
    /// Subtracts rank costs until the next one no longer fits, leaving the remainder in _XP. With
    /// costs {100, 200, 300}, 350 XP gives rank 2 with 50 left, and 1000 XP gives rank 4 with 100
    /// left. Negative XP gives rank 0. The last cost must be above 0, or the loop never ends.
    /// </summary>
    private int DefineRank(ref int _XP)
    {
        int rank_arrayLength = m_RankData.m_Ranks.Length;
        int index = 0;
        while (_XP >= 0)
        {
            if (index < rank_arrayLength)
            {
                if (_XP - m_RankData.m_Ranks[index].m_XP >= 0)
                { _XP = _XP - m_RankData.m_Ranks[index].m_XP; }
                else break;
            }
            else
            {
                if (_XP - m_RankData.m_Ranks[rank_arrayLength - 1].m_XP >= 0)
                { _XP = _XP - m_RankData.m_Ranks[rank_arrayLength - 1].m_XP; }
                else break;
            }
            index++;
        }
        return index;
    }
    public int DefineRankTeamB(int _RankTeamA)
    {
        // Integer Random.Range leaves out the maximum, so this gives _RankTeamA - 1 or _RankTeamA.
        // For example, rank 0 gives -1 or 0, and the clamp turns -1 into 0.
        int rankTeamB = UnityEngine.Random.Range(_RankTeamA - 1, _RankTeamA + 1);
        return Mathf.Clamp(rankTeamB, 0, m_RankData.m_Ranks.Length - 1);
    }
}
