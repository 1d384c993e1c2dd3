using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dalmevan.LevelViews;

/// <summary>
/// Shop screen of the SHOP phase: one tab a category, one button an item. A click previews the
/// item and equips it when it is unlocked; a locked CURRENCY item is bought with the buy button.
/// The item and category buttons are found among the view's children.
/// </summary>
public class ShopView : View<ShopView>
{
    /// <summary>
    /// InventoryManager keeps one equipped slot per value, indexed by the value, so the values
    /// stay 0..n-1.
    /// </summary>
    public enum EShopCategory
    {
        COLOR,
        BALL,
        CELEBRATION,
        SKIN,
        PITCH
    }

    public delegate void OnShopCategoryChangeEvent(EShopCategory _NewCategory, EShopCategory _OldCategory);

    /// <summary>
    /// A plain field, so the camera and the shop skin can subscribe before this view wakes.
    /// </summary>
    public OnShopCategoryChangeEvent OnShopCategoryChange;

    public GameObject m_BuyButton;
    public Text m_PriceText;
    public Text m_UnlockText;

    private ShopItemButton[] m_ItemButtons;
    private ShopCategoryButton[] m_CategoryButtons;
    private InventoryManager m_Inventory;
    private UserInfo m_UserInfo;

    /// <summary>
    /// ID of the item shown on the models; the random index while the category is randomised.
    /// </summary>
    private int m_PreviewID;

    public EShopCategory CurrentCategory { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        m_Inventory = SingletonMB<InventoryManager>.Instance;
        m_UserInfo = SingletonMB<UserInfo>.Instance;

        m_ItemButtons = GetComponentsInChildren<ShopItemButton>(true);
        m_CategoryButtons = GetComponentsInChildren<ShopCategoryButton>(true);
        for (int i = 0; i < m_ItemButtons.Length; i++)
        {
            m_ItemButtons[i].OnClick = OnItemClick;
            m_ItemButtons[i].OnClickToRandom = OnRandomClick;
        }
    }

    protected override void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        if (_GamePhase == GamePhase.SHOP)
            Show();
        else
            base.OnGamePhaseChanged(_GamePhase);
    }

    public override void Show()
    {
        base.Show();

        ChangeCategory(CurrentCategory, true);
    }

    /// <summary>
    /// _Force reloads the items and tells the listeners even when the category is already shown.
    /// </summary>
    public void ChangeCategory(EShopCategory _Category, bool _Force)
    {
        if (_Category == CurrentCategory && !_Force)
            return;

        // The category left shows its equipped item again instead of the last preview.
        EShopCategory oldCategory = CurrentCategory;
        m_Inventory.ResetPreview(oldCategory);

        CurrentCategory = _Category;
        m_PreviewID = m_Inventory.GetEquippedID(_Category);

        for (int i = 0; i < m_CategoryButtons.Length; i++)
        {
            m_CategoryButtons[i].SetActive(m_CategoryButtons[i].m_Category == _Category);
        }

        Refresh();

        if (OnShopCategoryChange != null)
            OnShopCategoryChange(_Category, oldCategory);
    }

    /// <summary>
    /// Seeing an item clears its novelty; only an unlocked item is equipped.
    /// </summary>
    private void OnItemClick(int _ID)
    {
        UnlockableData data = m_Inventory.GetCategoryData(CurrentCategory)[_ID];

        m_PreviewID = _ID;
        data.Novelty = false;
        m_Inventory.Preview(CurrentCategory, _ID);

        if (data.Unlocked)
            m_Inventory.Equip(CurrentCategory, _ID);

        Refresh();
    }

    private void OnRandomClick(int _ID)
    {
        m_Inventory.SetRandom(CurrentCategory);
        m_PreviewID = m_Inventory.GetEquippedID(CurrentCategory);

        Refresh();
    }

    /// <summary>
    /// Buys the previewed CURRENCY item for its goal, only when the user has that much.
    /// </summary>
    public void OnBuyButton()
    {
        UnlockableData data = PreviewedLockedItem();
        if (data == null || data.m_UnlockingMethod != UnlockableData.EUnlockingMethod.CURRENCY || m_UserInfo.Currency < data.m_UnlockingGoal)
            return;

        m_UserInfo.SetCurrencyTo(m_UserInfo.Currency - (int)data.m_UnlockingGoal);
        data.Buy();
        data.Novelty = false;
        m_Inventory.Equip(CurrentCategory, m_PreviewID);

        Refresh();
    }

    public void OnBackButton()
    {
        // Reset while still in SHOP, since the shop skin only follows changes in that phase.
        m_Inventory.ResetPreview(CurrentCategory);
        m_FsmManager.ChangePhase(GamePhase.MAIN_MENU);
    }

    private UnlockableData PreviewedLockedItem()
    {
        if (m_PreviewID < 0)
            return null;

        UnlockableData data = m_Inventory.GetCategoryData(CurrentCategory)[m_PreviewID];
        return data.Unlocked ? null : data;
    }

    /// <summary>
    /// Lists the category's items in m_Order, after a random button for pitches once more than one
    /// is owned, then shows how the previewed locked item unlocks.
    /// </summary>
    private void Refresh()
    {
        int button = 0;
        if (CurrentCategory == EShopCategory.PITCH && m_Inventory.GetUnlockedCount(CurrentCategory) > 1)
        {
            m_ItemButtons[0].LoadRandom();
            m_ItemButtons[0].SetSelected(m_PreviewID < 0);
            button = 1;
        }

        foreach (UnlockableData item in m_Inventory.GetCategoryData(CurrentCategory).OrderBy(x => x.m_Order))
        {
            m_ItemButtons[button].m_ID = item.ID;
            m_ItemButtons[button].Load(item);
            m_ItemButtons[button].SetSelected(item.ID == m_PreviewID);
            button++;
        }

        for (; button < m_ItemButtons.Length; button++)
        {
            m_ItemButtons[button].Unload();
        }

        for (int i = 0; i < m_CategoryButtons.Length; i++)
        {
            m_CategoryButtons[i].SetNovelty(m_Inventory.GetCategoryData(m_CategoryButtons[i].m_Category).Any(x => x.Novelty));
        }

        UnlockableData locked = PreviewedLockedItem();
        bool isBuyable = locked != null && locked.m_UnlockingMethod == UnlockableData.EUnlockingMethod.CURRENCY;

        m_BuyButton.SetActive(isBuyable);
        m_PriceText.text = isBuyable ? ((int)locked.m_UnlockingGoal).ToString() : "";
        m_UnlockText.text = locked != null && !isBuyable ? locked.m_UnlockDescription + " " + (int)locked.Progress + "/" + (int)locked.m_UnlockingGoal : "";
    }
}
