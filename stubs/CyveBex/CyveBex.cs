// Stand-in for the publisher's SDK (CyveBex: ads, purchases, cohorts, tracking): not the SDK, and
// no ad, billing or tracking service is rebuilt. The cohort comes from the environment variable
// GAME_COHORT (null when unset); no ad is shown; billing answers unpaid; events are logged.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;

// Only the tests may reach CompleteNextPurchaseForTest.
[assembly: InternalsVisibleTo("Tests")]

public static class CyveBex
{
    private static string m_Cohort = Environment.GetEnvironmentVariable("GAME_COHORT");
    private static Internal.IPurchaseDelegate m_PurchaseDelegate;
    private static bool m_CompleteNextPurchase;
    private static bool m_Premium;

    /// <summary>
    /// Raised by a store when subscriptions change; there is no store here, so it is never raised.
    /// </summary>
    public static event Action SubscriptionsRefreshed;

    public static string GetPlayerCohort()
    {
        return m_Cohort;
    }

    public static void SetPlayerCohort(string _Cohort)
    {
        m_Cohort = _Cohort;
    }

    public static void ShowInterstitial(Action _OnClosed)
    {
        Debug.Log("[CyveBex] interstitial: no ad shown");
        _OnClosed();
    }

    /// <summary>
    /// No ad is shown; the video counts as watched, so the reward is given at once.
    /// </summary>
    public static void ShowRewardedVideo(Action _OnRewarded)
    {
        Debug.Log("[CyveBex] rewarded video: no ad shown, rewarded");
        _OnRewarded();
    }

    /// <summary>
    /// No store is reachable: initialisation fails, so the purchase buttons stay disabled.
    /// </summary>
    public static void RegisterPurchaseDelegate(Internal.IPurchaseDelegate _Delegate)
    {
        m_PurchaseDelegate = _Delegate;
        _Delegate.OnInitializeFailure(InitializationFailureReason.PurchasingUnavailable);
    }

    /// <summary>
    /// Billing answers unpaid: a failure, unless a test answered this purchase as paid.
    /// </summary>
    public static void Purchase(string _ProductId)
    {
        Debug.Log("[CyveBex] purchase: " + _ProductId);
        if (m_CompleteNextPurchase)
        {
            m_CompleteNextPurchase = false;
            m_PurchaseDelegate.OnPurchaseComplete(_ProductId);
            return;
        }
        m_PurchaseDelegate.OnPurchaseFailure(_ProductId, PurchaseFailureReason.PurchasingUnavailable);
    }

    /// <summary>
    /// Test-only: the next Purchase is answered as completed. Internal, visible to the test
    /// assembly alone, so neither src, the start nor a setting can reach it.
    /// </summary>
    internal static void CompleteNextPurchaseForTest()
    {
        m_CompleteNextPurchase = true;
    }

    public static bool IsSubscribed(string _ProductId)
    {
        return false;
    }

    /// <summary>
    /// False, unless EnablePremium followed a completed purchase (which only a test can make).
    /// </summary>
    public static bool IsPremium()
    {
        return m_Premium;
    }

    public static void EnablePremium()
    {
        Debug.Log("[CyveBex] premium enabled");
        m_Premium = true;
    }

    /// <summary>
    /// No store answers with a price, so there is none to show.
    /// </summary>
    public static string GetLocalizedProductPrice(string _ProductId)
    {
        return string.Empty;
    }

    public static void TrackCustomEvent(string _EventName, Dictionary<string, object> _Properties)
    {
        List<string> properties = new List<string>();
        foreach (KeyValuePair<string, object> property in _Properties)
        {
            properties.Add(property.Key + "=" + property.Value);
        }
        Debug.Log("[CyveBex] event: " + _EventName + " " + string.Join(", ", properties));
    }

    /// <summary>
    /// The SDK's CyveBex.Internal and CyveBex.Internal.Analytics namespaces, as nested classes:
    /// src imports them with `using static`.
    /// </summary>
    public static class Internal
    {
        public interface IPurchaseDelegate
        {
            void OnInitializeFailure(InitializationFailureReason _Reason);

            void OnPurchaseComplete(string _ProductId);

            void OnPurchaseFailure(string _ProductId, PurchaseFailureReason _Reason);
        }

        /// <summary>
        /// PlayerManager and RankingManager import it and call nothing in it.
        /// </summary>
        public static class Analytics
        {
        }
    }
}
