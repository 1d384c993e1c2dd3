/*
 * Owns the skin model displayed under this object and rebuilds it whenever skin, team colour or
 * celebration data change. RefreshCharacterSkin is the single rebuild path. It destroys the
 * current skin, instantiates the prefab from m_SkinData in its place, applies the stored team
 * material, and applies the mode held in m_SkinType. Only a Shop-mode controller subscribes to
 * shop and inventory events in Awake and loads the saved choices in Start; other modes depend on
 * callers using InitializeCharacterSkin. When a new skin raises OnAnimatorReady, Shop and
 * Celebration modes play the celebration or Idle.
 */
using UnityEngine;

public class CharacterSkinController : MonoBehaviour
{
    /// <summary>
    /// Must already hold a skin before the first refresh, because its transform supplies the pose
    /// for the replacement.
    /// </summary>
    public CharacterSkin m_CharacterSkin;

    public TeamColorData   ColorData   { get => m_ColorData;}
    public PlayerSkinData  SkinData    { get => m_SkinData;}
    public CelebrationData CelebrationData { get => m_CelebrationData; private set => m_CelebrationData = value; }

    /// <summary>
    /// Decides both the event wiring in Awake and the mode passed to CharacterSkin.SetSkinTo.
    /// </summary>
    [SerializeField] private CharacterSkinType m_SkinType  = CharacterSkinType.InGame;
    [SerializeField] private TeamColorData     m_ColorData = default;
    [SerializeField] private PlayerSkinData    m_SkinData  = default;
    [SerializeField] private CelebrationData   m_CelebrationData  = default;
    FSMManager       m_FsmManager  = null;
    InventoryManager m_InventoryManager = null;

    bool m_IsInCelebrationCategory = false;
    bool m_IsInSkinCategory = false;

    void Awake()
    {
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_InventoryManager = SingletonMB<InventoryManager>.Instance;
        if (m_SkinType == CharacterSkinType.Shop)
        {
            SingletonMB<ShopView>.Instance.OnShopCategoryChange += OnShopCategoryChanged;

            m_InventoryManager.OnPlayerSkinChanged  += OnPlayerSkinChanged;
            m_InventoryManager.OnTeamColorChanged   += OnTeamColorChanged;
            m_InventoryManager.OnCelebrationChanged += OnCelebrationChanged;
        }

    }
    /// <summary>
    /// Every category switch rebuilds the skin and plays an animation. Only CELEBRATION loads the
    /// inventory's celebration; every other category clears it, so PlayCelebration falls back to
    /// Idle.
    /// </summary>
    void OnShopCategoryChanged(ShopView.EShopCategory _Newcategory, ShopView.EShopCategory _Oldcategory)
    {
        m_IsInCelebrationCategory = (_Newcategory == ShopView.EShopCategory.CELEBRATION);
        m_IsInSkinCategory = (_Newcategory == ShopView.EShopCategory.SKIN);

        if (m_IsInCelebrationCategory)
        {
            // CelebrationData is set only after the refresh, so the PlayCelebration call right
            // after uses this value.
            var l_Celeb = m_InventoryManager.GetCelebration();
            RefreshCharacterSkin();
            InitializeCelebration(l_Celeb);
            PlayCelebration();
        }
        else
        {
            RefreshCharacterSkin();
            InitializeCelebration(null);
            PlayCelebration();
        }
    }
    void Start()
    {
        if (m_SkinType == CharacterSkinType.Shop)
        {
            SetUserPrefs();
        }
    }

    private void SetUserPrefs()
    {
        var l_SkinData  = m_InventoryManager.GetPlayerSkin();
        var l_ColorData = m_InventoryManager.GetPlayerTeamColor();

        InitializeCharacterSkin(l_ColorData, l_SkinData);
    }

    /// <summary>
    /// InGame controllers ignore this event.
    /// </summary>
    private void OnCharacterSkinAnimatorReady()
    {
        if (m_SkinType == CharacterSkinType.Celebration || m_SkinType == CharacterSkinType.Shop)
        {
            PlayCelebration();
        }
    }

    private void OnTeamColorChanged(TeamColorData _ColorData)
    {
        // Stored so the next refresh gives the new skin this colour as well.
        m_ColorData = _ColorData;
        m_CharacterSkin.SetMaterial(m_ColorData);
    }

    private void OnPlayerSkinChanged(PlayerSkinData _NewSkinData)
    {
        // Outside the SHOP phase the new skin data is dropped, not kept for later.
        if(m_FsmManager.currentPhase == GamePhase.SHOP) // Only in shop
        {
            m_SkinData = _NewSkinData;
            RefreshCharacterSkin();
        }
    }

    private void OnCelebrationChanged(CelebrationData _Newcelebration)
    {
        // Applies only in a Celebration controller or while the shop shows CELEBRATION; otherwise
        // CelebrationData keeps its old value.
        if(m_IsInCelebrationCategory || m_SkinType == CharacterSkinType.Celebration)
        {
            CelebrationData = _Newcelebration;
            PlayCelebration();
        }
    }

    //  CelebrationBehaviour --------------------------------------------------

    [ContextMenu("Play Celebration")]
    public void PlayCelebration()
    {
        if (CelebrationData != null)
        {
            // m_CelebrationAnim is a key into CelebrationManager.m_Celebrations, which yields the
            // state name passed to Animator.Play.
            m_CharacterSkin.PlayAnimation(CelebrationManager.m_Celebrations[CelebrationData.m_CelebrationAnim]);
        }
        else
        {
            m_CharacterSkin.PlayAnimation("Idle");
        }

    }

    public void InitializeCelebration(CelebrationData _CelebrationData)
    {
        CelebrationData = _CelebrationData;
    }

    //  API -------------------------------------------------------------------
    [ContextMenu("Refresh Skin")]
    public void RefreshCharacterSkin()
    {
        // The reference is replaced right away, so the old instance is no longer reachable from
        // here, even though Unity removes it at the end of the frame.
        m_CharacterSkin = SetCharacterSkin(m_SkinData);
        if (m_CharacterSkin == null)
        {
            Debug.LogWarning("Character Skin is missing when refreshing");
            return;
        }
        // Colour and mode come from the stored fields, so callers change those fields first and
        // then refresh.
        m_CharacterSkin.SetMaterial(m_ColorData);
        m_CharacterSkin.SetSkinTo(m_SkinType);
    }    

    public void InitializeCharacterSkin(TeamColorData _ColorData, PlayerSkinData _SkinData)
    {
        // Both fields are set before the refresh because RefreshCharacterSkin reads them.
        m_ColorData = _ColorData;
        m_SkinData = _SkinData;
        RefreshCharacterSkin();
    }

    //  INTERNAL --------------------------------------------------------------
    private CharacterSkin SetCharacterSkin(PlayerSkinData _SkinData)
    {
        if (m_CharacterSkin != null)
        {
            // Unsubscribing first keeps the skin being destroyed from calling back into this
            // controller.
            m_CharacterSkin.OnAnimatorReady -= OnCharacterSkinAnimatorReady;
            m_CharacterSkin.Destroy();
        }

        // Unity defers Destroy to the end of the frame, so the old skin's transform can still be
        // read here. The new skin takes its world position and rotation and is parented under this
        // object.
        var l_Skin = Instantiate(_SkinData.m_SkinPrefab, m_CharacterSkin.transform.position, m_CharacterSkin.transform.rotation, transform);
        var l_CharacterSkin = l_Skin.GetComponent<CharacterSkin>();
        // The rest position is the prefab asset's own position plus the data's offset;
        // CharacterSkin later applies it as localPosition.
        l_CharacterSkin.Initialize(_SkinData.m_SkinPrefab.transform.position + _SkinData.m_PrefabPositionOffset, _SkinData);
        l_CharacterSkin.OnAnimatorReady += OnCharacterSkinAnimatorReady;

        return l_CharacterSkin;
    }

}
