/*
 * Keeps subscription-only shop items unlocked while a subscription is active, and locks them
 * otherwise. It pays a diamond reward once per calendar day and once on the first purchase. Reload
 * runs when IAPManager reports a successful init. The active flag and the popup flag are kept in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Managers;
using Dalmevan.LevelViews;

[System.Serializable]
public class ShopContentWrapper
{
    public ShopView.EShopCategory m_Category;
    public int m_ID;
}

public class SubManager : SingletonMB<SubManager>
{
    #region GENERAL VARIABLES
    /// <summary>
    /// The items only subscribers get, each named by a category and an ID within it.
    /// </summary>
    public List<ShopContentWrapper> m_ShopContents;
    public int m_DiamondsRewardEveryday;
    private PersistentVariable<string> m_LastLoginSubDate;
    private System.DateTime m_LastLoginSub;
    #endregion

    #region HELPERS VARIABLES
    private IAPManager m_IAPManager = null;
    private InventoryManager m_InventoryManager = null;
    private SubscriptionView m_SubscriptionView = null;
    #endregion
    private System.DateTime LastLoginSub
    {
        get { return m_LastLoginSub; }
        set
        {
            m_LastLoginSub = value;
            // Stored in the long date format and parsed back in Awake.
            m_LastLoginSubDate.Value = m_LastLoginSub.ToString("D");
        }
    }

    void Awake()
    {
        m_IAPManager = SingletonMB<IAPManager>.Instance;
        m_InventoryManager = SingletonMB<InventoryManager>.Instance;
        m_SubscriptionView = SingletonMB<SubscriptionView>.Instance;
        // The default is the current date, so on a first launch today already counts as collected.
        m_LastLoginSubDate = new PersistentVariable<string>("LastLoginSub", System.DateTime.Now.ToString("D"));
        m_LastLoginSub = System.DateTime.Parse(m_LastLoginSubDate.Value);
    }
    private void Start()
    {
        m_IAPManager.RefreshSubscription();

        m_IAPManager.onInitSuccess += OnInitSuccess;
    }
    private void OnDestroy()
    {
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // Pressing P deletes every PlayerPrefs key, including the subscription and popup
            // flags.
            PlayerPrefs.DeleteAll();
        }
    }

    private void OnInitSuccess()
    {
        Reload();
    }

    public void Reload()
    {
        bool isSub = CyveBex.IsSubscribed("com.gamestudio.ballmayhem.membershipweekly") ||
                CyveBex.IsSubscribed("com.gamestudio.ballmayhem.membershipmonthly");

        if (!isSub)
        {
            // When the subscription lapses, any equipped subscription item is swapped for ID 0 in
            // its category. This happens only if the flag shows it was active.
            if (GetSubActive() && m_InventoryManager != null && m_InventoryManager.m_EquippedItems != null)
            {
                for (int i = 0; i < m_ShopContents.Count; ++i)
                {
                    if (m_InventoryManager.GetEquippedID(m_ShopContents[i].m_Category) == m_ShopContents[i].m_ID)
                    {
                        m_InventoryManager.Equip(m_ShopContents[i].m_Category, 0);
                    }
                }
            }
            SetSubActive(false);
        }
        RefreshData(isSub);
    }
    private void RefreshData(bool _IsSub)
    {
        for (int i = 0; i < m_ShopContents.Count; ++i)
        {
            if (_IsSub)
            {
                m_InventoryManager.GetCategoryData(m_ShopContents[i].m_Category)[m_ShopContents[i].m_ID].Unlock();
                // This runs once per item, but after the first payout LastLoginSub is today, so
                // later calls do nothing.
                CheckDailyReward();
            }
            else { m_InventoryManager.GetCategoryData(m_ShopContents[i].m_Category)[m_ShopContents[i].m_ID].Lock(); }
        }
    }

    private void CheckDailyReward()
    {
        // A later date changes at least one field. For example, last 31 Jan and now 1 Feb fails
        // the day test but passes the month test.
        if (LastLoginSub.Day < System.DateTime.Now.Day || LastLoginSub.Month < System.DateTime.Now.Month || LastLoginSub.Year < System.DateTime.Now.Year)
        {
            GiveDailyDiamonds();
            LastLoginSub = System.DateTime.Now;
        }
    }
    private void GiveDailyDiamonds()
    {
        SingletonMB<GameManager>.Instance.AddCurrency(m_DiamondsRewardEveryday);
        SingletonMB<RewardView>.Instance.SetReward(m_DiamondsRewardEveryday);
    }

    public void PurchasedSubscriptionSuccess()
    {
        // The flag makes the purchase reward pay out only once, until Reload clears it.
        if (!GetSubActive())
        {
            GiveDailyDiamonds();
            SetSubActive(true);
        }
    }

    public void ShowSubPopup()
    {
        if (!AlreadyShowSubscriptionPopup())
        {
            Debug.Log("球球  SubManager_ShowSubPopup");
            m_SubscriptionView.Show();
            // The flag makes the popup show only once.
            PlayerPrefs.SetInt("SHOWSUBPOPUP", 1);
        }
    }
    private bool AlreadyShowSubscriptionPopup()
    {
        return PlayerPrefs.GetInt("SHOWSUBPOPUP", 0) == 1;
    }
    private bool GetSubActive()
    {
        return PlayerPrefs.GetInt("CHECKSUB", 0) == 1;
    }
    private void SetSubActive(bool _State)
    {
        PlayerPrefs.SetInt("CHECKSUB", _State ? 1 : 0);
    }
}
