using System;
using Managers;

/// <summary>
/// Ads through the publisher's SDK: an interstitial after each match, and rewarded videos whose
/// reward depends on the phase that asked for them.
/// </summary>
public class AdsManager : SingletonMB<AdsManager>
{
    public static event Action OnBannerShowing = delegate { };
    public static event Action OnBannerHiding = delegate { };

    public void AfterGame()
    {
        CyveBex.ShowInterstitial(FSMManager.Instance.AfterGame);
    }

    public void ShowRV(GamePhase _Phase)
    {
        CyveBex.ShowRewardedVideo(() => OnRewarded(_Phase));
    }

    /// <summary>
    /// A success bonus has no reward of its own; only a failure or the extra-time offer gives one.
    /// </summary>
    private void OnRewarded(GamePhase _Phase)
    {
        switch (_Phase)
        {
            case GamePhase.FAILURE:
                GameManager.Instance.OnRVShownWhileFailure();
                break;
            case GamePhase.EXTRATIME:
                GameManager.Instance.LoadExtraTime();
                break;
        }
    }

    public void HideBanner()
    {
        OnBannerHiding();
    }
}
