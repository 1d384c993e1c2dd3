/*
 * Loads every customization asset (ball skins, team colors, player skins, celebrations, pitches)
 * from Resources, numbers each category from 0, and keeps one combined Items list that unlock
 * tracking and novelty checks walk. One persisted integer per shop category records what is
 * equipped. Equip and Preview raise the matching per-category event so listeners can restyle the
 * game. Lookups index the category array, so an ID is a position within its own category. Awake
 * also creates the InventoryTracker that feeds unlock progress back into Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Presage;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A negative order runs this Awake before scripts on the default order, such as PitchManager,
/// whose own Awake reads equipped IDs and subscribes to this class's events.
/// </summary>
[DefaultExecutionOrder(-10)]
public class InventoryManager : SingletonMB<InventoryManager>
{
    private TeamColorData[] TeamColors { get; set; }
    private BallSkinData[] BallSkins { get; set; }
    private PlayerSkinData[] PlayerSkins { get; set; }
    private CelebrationData[] Celebrations { get; set; }
    private PitchData[] Pitches { get; set; }

    /// <summary>
    /// Holds all items in the order balls, colors, player skins, celebrations, pitches. An item's
    /// index here differs from its ID, which counts within its category.
    /// </summary>
    public List<UnlockableData> Items { get; private set; }

    public bool ContainsNovelty { get; private set; }

    private const string c_KeySuffix = "_equipped";

    /// <summary>
    /// Equipped value meaning the category is randomised rather than pointing at an item.
    /// </summary>
    private const int c_RandomIndex = -1;

    /// <summary>
    /// Indexed by (int) category, which relies on the category enum values running 0, 1, 2 in
    /// declaration order. Each entry is persisted under the category name plus the suffix and
    /// defaults to item 0.
    /// </summary>
    public List<PersistentVariable<int>> m_EquippedItems;

    public delegate void OnTeamColorChangedEvent(TeamColorData _NewColor);

    public OnTeamColorChangedEvent OnTeamColorChanged;

    public delegate void OnBallSkinChangedEvent(BallSkinData _NewBallSkin);

    public OnBallSkinChangedEvent OnBallSkinChanged;

    public delegate void OnPlayerSkinChangedEvent(PlayerSkinData _NewPlayerSkin);

    public OnPlayerSkinChangedEvent OnPlayerSkinChanged;

    public delegate void OnCelebrationChangedEvent(CelebrationData _NewCelebration);

    public OnCelebrationChangedEvent OnCelebrationChanged;

    public delegate void OnPitchChangedEvent(PitchData _NewPitch);

    public OnPitchChangedEvent OnPitchChanged;

    private InventoryTracker m_Tracker;

    private void Awake()
    {
        BallSkins = Resources.LoadAll<BallSkinData>("Customization/Balls");
        TeamColors = Resources.LoadAll<TeamColorData>("Customization/Colors");
        PlayerSkins = Resources.LoadAll<PlayerSkinData>("Customization/Players");
        Celebrations = Resources.LoadAll<CelebrationData>("Customization/Celebrations");
        Pitches = Resources.LoadAll<PitchData>("Customization/Pitches");

        Items = new List<UnlockableData>(BallSkins.Length + TeamColors.Length + Celebrations.Length + PlayerSkins.Length + Pitches.Length);

        Items.AddRange(BallSkins);
        Items.AddRange(TeamColors);
        Items.AddRange(PlayerSkins);
        Items.AddRange(Celebrations);
        Items.AddRange(Pitches);

        // IDs restart at 0 for each array, so every ID equals the item's position in its category
        // array and can index it directly.
        SetIDs(BallSkins);
        SetIDs(TeamColors);
        SetIDs(PlayerSkins);
        SetIDs(Celebrations);
        SetIDs(Pitches);

        for (var i = 0; i < Items.Count; i++)
        {
            Items[i].Load();
        }

        m_EquippedItems = new List<PersistentVariable <int> >();
        string[] equippedMenus = Enum.GetNames(typeof(ShopView.EShopCategory));
        for (int i = 0; i < equippedMenus.Length ; i++)
        {
            m_EquippedItems.Add(new PersistentVariable<int>(equippedMenus[i] + c_KeySuffix, 0));
        }

        m_Tracker = new InventoryTracker();
        // StartTracking reads Items through the singleton and sets currency progress at once, so
        // it must follow the loading above. The day check is left to Start.
        m_Tracker.StartTracking();

        ContainsNovelty = CheckForNovelty();
        // The event is static, so the handler is removed in OnDestroy to stop a destroyed manager
        // from being called.
        UnlockableData.OnItemNoveltyChanged += OnItemNoveltyChanged;
    }

    private void Start()
    {
        m_Tracker.CheckDays();
    }

    private void OnDestroy()
    {
        UnlockableData.OnItemNoveltyChanged -= OnItemNoveltyChanged;
    }

    private void OnItemNoveltyChanged()
    {
        ContainsNovelty = CheckForNovelty();
    }

    private bool CheckForNovelty()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].Novelty)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Does nothing when the ID is already equipped. Only real items (ID 0 or more) are reported to
    /// tracking, and the random marker -1 is stored without a report. The final ResetPreview raises
    /// the category event with the stored ID, so listeners get the equipped item back after any
    /// preview.
    /// </summary>
    public void Equip(ShopView.EShopCategory _Category, int _ID)
    {
        if (m_EquippedItems[(int)_Category].Value != _ID)
        {
            if (_ID >= 0)
            {
                SingletonMB<TrackingManager>.Instance.TrackEquipItem(GetCategoryData(_Category)[_ID]);
            }
            m_EquippedItems[(int)_Category].Value = _ID;
            
            
            ResetPreview(_Category);
        }
    }

    /// <summary>
    /// Forces player skin 0. The null check lets this be called before Awake has built the list.
    /// </summary>
    public void EquipBasicSkin()
    {
        if (m_EquippedItems != null && m_EquippedItems[(int)ShopView.EShopCategory.SKIN].Value != 0)
        {
            m_EquippedItems[(int)ShopView.EShopCategory.SKIN].Value = 0;
            ResetPreview(ShopView.EShopCategory.SKIN);
        }
    }

    public void ResetPreview(ShopView.EShopCategory _Category)
    {
        Preview(_Category, GetEquippedID(_Category));
    }

    /// <summary>
    /// Raises the category's event with the item for _ID without storing anything. Nothing is
    /// raised when no listener is attached.
    /// </summary>
    public void Preview(ShopView.EShopCategory _Category, int _ID)
    {
        switch (_Category)
        {
            case ShopView.EShopCategory.COLOR:
                if (OnTeamColorChanged != null)
                    OnTeamColorChanged(GetTeamColor(_ID));
                break;
            case ShopView.EShopCategory.BALL:
                if (OnBallSkinChanged != null)
                    OnBallSkinChanged(GetBallSkin(_ID));
                break;
            case ShopView.EShopCategory.CELEBRATION:
                if (OnCelebrationChanged != null)
                    OnCelebrationChanged(GetCelebration(_ID));
                break;
            case ShopView.EShopCategory.SKIN:
                if (OnPlayerSkinChanged != null)
                    OnPlayerSkinChanged(GetPlayerSkin(_ID));
                break;
            case ShopView.EShopCategory.PITCH:
                if (OnPitchChanged != null)
                    OnPitchChanged(GetPitch(_ID));
                break;
            default:
                break;
        }
    }

    public int GetEquippedID(ShopView.EShopCategory _Category)
    {
        return m_EquippedItems[(int)_Category].Value;
    }

    public UnlockableData[] GetCategoryData(ShopView.EShopCategory _Category)
    {
        switch (_Category)
        {
            case ShopView.EShopCategory.COLOR:
                return TeamColors;
            case ShopView.EShopCategory.BALL:
                return BallSkins;
            case ShopView.EShopCategory.CELEBRATION:
                return Celebrations;
            case ShopView.EShopCategory.SKIN:
                return PlayerSkins;
            case ShopView.EShopCategory.PITCH:
                return Pitches;
        }

        return null;
    }

    public TeamColorData GetPlayerTeamColor()
    {
        return GetTeamColor(GetEquippedID(ShopView.EShopCategory.COLOR));
    }

    public TeamColorData GetTeamColor(int _ID)
    {
        return TeamColors[_ID];
    }

    /// <summary>
    /// Example: colors red, crimson and blue, with red and crimson in family "warm", and the player
    /// on red (0). RemoveAt(0) leaves crimson and blue, and RemoveAll on "warm" leaves blue, which
    /// is returned. With an empty family only the equipped color is excluded.
    /// </summary>
    public TeamColorData GetOpponentTeamColor()
    {
        List<TeamColorData> colors = TeamColors.ToList();

        int playerColorID = GetEquippedID(ShopView.EShopCategory.COLOR);

        colors.RemoveAt(playerColorID);

        TeamColorData playerTeamData = GetPlayerTeamColor();

        /* Removing same family colors if needed */
        if (!String.IsNullOrEmpty(playerTeamData.m_ColorFamily))
        {
            colors.RemoveAll(x => string.Equals(playerTeamData.m_ColorFamily, x.m_ColorFamily));
        }

        int newIndex = Random.Range(0, colors.Count);
        return colors[newIndex];
    }

    public BallSkinData GetBallSkin()
    {
        return GetBallSkin(GetEquippedID(ShopView.EShopCategory.BALL));
    }

    public BallSkinData GetBallSkin(int _ID)
    {
        return BallSkins[_ID];
    }

    public CelebrationData GetCelebration()
    {
        return GetCelebration(GetEquippedID(ShopView.EShopCategory.CELEBRATION));
    }

    /// <summary>
    /// Unlike the other lookups this clamps, so -1 (random) gives celebration 0, and an ID of 9
    /// with four celebrations gives 3.
    /// </summary>
    public CelebrationData GetCelebration(int _ID)
    {
        int index = Mathf.Clamp(_ID, 0, Celebrations.Length - 1);
        return Celebrations[index];
    }

    public PlayerSkinData GetPlayerSkin()
    {
        return GetPlayerSkin(GetEquippedID(ShopView.EShopCategory.SKIN));
    }

    public PlayerSkinData GetPlayerSkin(int _ID)
    {
        return PlayerSkins[_ID];
    }

    /// <summary>
    /// Removes the equipped skin by reference and picks uniformly among the rest, so the result is
    /// not the equipped skin.
    /// </summary>
    public PlayerSkinData GetRandomTeamSkin()
    {
        List<PlayerSkinData> data = PlayerSkins.ToList();
        data.Remove(GetPlayerSkin());
        int nRandom = Random.Range(0, data.Count);
        return data[nRandom];
    }

    public PitchData GetPitch()
    {
        return GetPitch(GetEquippedID(ShopView.EShopCategory.PITCH));
    }

    public PitchData GetPitch(int _ID)
    {
        // The bounds check makes -1 or an ID past the end return null. PitchManager treats that
        // null as no pitch to spawn.
        if (Pitches.Length > _ID && _ID >= 0)
        {
            return Pitches[_ID];
        }
        return null;
    }

    public void SetIDs(UnlockableData[] _Datas)
    {
        for (int i = 0; i < _Datas.Length; i++)
        {
            _Datas[i].SetID(i);
        }
    }

    public int GetUnlockedCount(ShopView.EShopCategory _Category)
    {
        List<UnlockableData> unlockedItems = GetCategoryData(_Category).ToList().FindAll(x => x.Unlocked == true);
        return unlockedItems.Count;
    }

    public void SetRandom(ShopView.EShopCategory _Category)
    {
        // Goes through Equip, so the change is persisted and the category event is raised with -1.
        Equip(_Category, c_RandomIndex);
    }

    /* return if the category has been randomised */
    public bool IsRandom(ShopView.EShopCategory _Category)
    {
        return GetEquippedID(_Category) == c_RandomIndex;
    }

    /// <summary>
    /// Only unlocked pitches are candidates, and after the shuffle the first one is returned.
    /// </summary>
    public PitchData GetRandomPossessedPitch()
    {
        List<PitchData> unlockedPitches = Pitches.ToList().FindAll(x => x.Unlocked == true);
        unlockedPitches.Shuffle();
        return unlockedPitches[0];
    }
}
