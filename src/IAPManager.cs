/*
 * Routes in-app purchases through CyveBex and applies their effects. Purchase only forwards the
 * product id; the outcome arrives later through the IPurchaseDelegate callbacks this object
 * registers in Awake. A completed no-ads purchase turns on premium, updates the reward view, hides
 * the banner and raises onPremiumChanged. A diamond pack adds its fixed amount through
 * GameManager.AddCurrency and shows that amount. A weekly or monthly membership reports success to
 * SubManager, reloads it and returns to the main menu. The object survives scene loads and follows
 * CyveBex.SubscriptionsRefreshed until it is destroyed.
 */
using System;
using Managers;
using UnityEngine;
using UnityEngine.Purchasing;
using static CyveBex.Internal;

class IAPManager : SingletonMB<IAPManager>, IPurchaseDelegate
{
    private const string m_NoAdsId = "com.samplestudio.ballmayhem.noads";
    private const string m_DiamondId1 = "com.samplestudio.ballmayhem.diamond1";
    private const string m_DiamondId2 = "com.samplestudio.ballmayhem.diamond2";
    private const string m_DiamondId3 = "com.samplestudio.ballmayhem.diamond3";
    private const string m_DiamondId4 = "com.samplestudio.ballmayhem.diamond4";
    private const string m_DiamondId5 = "com.samplestudio.ballmayhem.diamond5";
    private const string m_SubId1 = "com.samplestudio.ballmayhem.membershipweekly";
    private const string m_SubId2 = "com.samplestudio.ballmayhem.membershipmonthly";

    /// <summary>
    /// Amounts pair by number with the diamond ids above: diamond id 1 grants 450 and diamond id 5
    /// grants 17500.
    /// </summary>
    private const int c_DiamondQuantity1 = 450;
    private const int c_DiamondQuantity2 = 1050;
    private const int c_DiamondQuantity3 = 2250;
    private const int c_DiamondQuantity4 = 7500;
    private const int c_DiamondQuantity5 = 17500;

    /// <summary>
    /// Set only by OnInitializeSuccess and exposed through initialized; an initialization failure
    /// leaves it false.
    /// </summary>
    private bool m_Initialized;

    public void Purchase(string _ProductId)
    {
        DalmevanLog.Log("IAPManager", "Purchasing " + _ProductId + "...");
        CyveBex.Purchase(_ProductId);
    }

    private void Awake()
    {
        // Kept across scene loads so the delegate registered with CyveBex stays alive.
        DontDestroyOnLoad(gameObject);

        CyveBex.RegisterPurchaseDelegate(this);
        CyveBex.SubscriptionsRefreshed += RefreshSubscription;
    }

    public void OnInitializeSuccess()
    {
        DalmevanLog.Log("IAPManager", "IAP Initialized");
        m_Initialized = true;
        // Both events start unassigned, so each raise checks for listeners first.
        if (onInitSuccess != null)
            onInitSuccess();
    }

    public void OnInitializeFailure(InitializationFailureReason reason)
    {
        DalmevanLog.Log("IAPManager", "IAP Initialization failed");
    }

    public void OnPurchaseComplete(string productId)
    {
        if (productId.Equals(m_NoAdsId))
        {
            CyveBex.EnablePremium();
            RewardView.Instance.SetNoAds();
            AdsManager.Instance.HideBanner();
            if (onPremiumChanged != null)
                onPremiumChanged();
            // The early return keeps the no-ads id out of the diamond and membership chains below.
            return;
        }

        // The first chain credits currency and the second shows the same amount; an id that
        // matches no diamond pack and no membership changes nothing.
        if (productId.Equals(m_DiamondId1))
            GameManager.Instance.AddCurrency(c_DiamondQuantity1);
        else if (productId.Equals(m_DiamondId2))
            GameManager.Instance.AddCurrency(c_DiamondQuantity2);
        else if (productId.Equals(m_DiamondId3))
            GameManager.Instance.AddCurrency(c_DiamondQuantity3);
        else if (productId.Equals(m_DiamondId4))
            GameManager.Instance.AddCurrency(c_DiamondQuantity4);
        else if (productId.Equals(m_DiamondId5))
            GameManager.Instance.AddCurrency(c_DiamondQuantity5);

        if (productId.Equals(m_DiamondId1))
            RewardView.Instance.SetReward(c_DiamondQuantity1);
        else if (productId.Equals(m_DiamondId2))
            RewardView.Instance.SetReward(c_DiamondQuantity2);
        else if (productId.Equals(m_DiamondId3))
            RewardView.Instance.SetReward(c_DiamondQuantity3);
        else if (productId.Equals(m_DiamondId4))
            RewardView.Instance.SetReward(c_DiamondQuantity4);
        else if (productId.Equals(m_DiamondId5))
            RewardView.Instance.SetReward(c_DiamondQuantity5);

        else if (productId.Equals(m_SubId1))
        {
            // Membership ids sit at the end of the reward-display chain, so they are reached only
            // when the id is none of the diamond packs.
            SubManager.Instance.PurchasedSubscriptionSuccess();
            RefreshSubscription();
            FSMManager.Instance.ChangePhase(GamePhase.MAIN_MENU);
            Debug.Log("ON PURCHASE SUB COMPLETE == WEEK");
        }
        else if (productId.Equals(m_SubId2))
        {
            SubManager.Instance.PurchasedSubscriptionSuccess();
            RefreshSubscription();
            FSMManager.Instance.ChangePhase(GamePhase.MAIN_MENU);
            Debug.Log("ON PURCHASE SUB COMPLETE == MONTH");
        }
    }

    public void RefreshSubscription()
    {
        // Does nothing while SubManager.Instance is null, because this also runs from the
        // SubscriptionsRefreshed event.
        if (SubManager.Instance != null)
        {
            SubManager.Instance.Reload();
        }
    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
    {
        DalmevanLog.LogW("IAPManager",
            string.Format("Error while purchasing. Bundle id provided: {0}, reason: {1}", productId, reason));
        // A failed purchase only updates the reward view; no currency or premium state changes.
        RewardView.Instance.SetFailed();
    }

    private void OnDestroy()
    {
        // Removes the handler added in Awake so the event no longer calls into this destroyed
        // object.
        CyveBex.SubscriptionsRefreshed -= RefreshSubscription;
    }

    public delegate void OnInitSuccess();

    public delegate void OnPremiumChanged();

    public event OnPremiumChanged onPremiumChanged;

    public event OnInitSuccess onInitSuccess;

    public bool initialized
    {
        get { return m_Initialized; }
    }
}
