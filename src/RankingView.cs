using UnityEngine;
using UnityEngine.UI;
using Dalmevan.LevelViews;

/// <summary>
/// XP earned at the end of a match, the rank reached and any rank-up, over the result screen.
/// </summary>
public class RankingView : View<RankingView>
{
    public Text m_XpEarnedText;
    public Text m_RankNameText;
    public Image m_RankImg;
    public Image m_RankBanner;
    public Slider m_ProgressBar;
    public GameObject m_RankUp;

    public void DisplayEarnXp(RankUpInfo _Info, bool _Show)
    {
        RankingInfo rank = _Info.Final;
        string name = rank.RankName;
        if (rank.ChampionLevel != 0)
            name += " " + rank.ChampionLevel;

        m_XpEarnedText.text = "+" + _Info.NbXPEarn + " XP";
        m_RankNameText.text = name;
        m_RankImg.sprite = rank.SpriteRank;
        m_RankBanner.color = rank.RankColor;
        m_ProgressBar.value = rank.Progress;
        m_RankUp.SetActive(_Info.NbRankUp > 0);
        if (_Show)
            Show();
    }
}
