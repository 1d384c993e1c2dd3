using UnityEngine.UI;
using Dalmevan.LevelViews;

/// <summary>
/// Popup telling what a purchase or the subscription granted, or that the purchase failed. It
/// starts hidden and stays over phase changes, as a subscription purchase goes back to the menu
/// right after it.
/// </summary>
public class RewardView : View<RewardView>
{
    public Text m_RewardText;

    protected override void Awake()
    {
        base.Awake();
        Hide();
    }

    public void SetReward(int _Amount)
    {
        m_RewardText.text = "+" + _Amount + " DIAMONDS";
        Show();
    }

    public void SetNoAds()
    {
        m_RewardText.text = "ADS REMOVED";
        Show();
    }

    public void SetFailed()
    {
        m_RewardText.text = "PURCHASE FAILED";
        Show();
    }

    public void OnClose()
    {
        Hide();
    }

    protected override void OnGamePhaseChanged(GamePhase _Gamephase)
    {
    }
}
