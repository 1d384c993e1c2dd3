/*
 * Chooses among the PlayerSkin children by index and forwards material and animation calls to the
 * current one. Awake collects the children, subscribes to inventory changes through
 * IsSkinRefreshed, and reads the selected skin ID and team material from the inventory. The skin
 * ID is used directly as an index into m_PlayerSkins, so IDs must follow child order. ActiveSkin
 * toggles every child against an index, and RefreshSkins switches each child's own event
 * subscription on or off.
 */
using System;
using UnityEngine;

[DefaultExecutionOrder(10)]
public class PlayerSkinController : MonoBehaviour, Celebration
{
    private InventoryManager m_InventoryManager;
    private int m_PlayerSkinIndex;

    private bool m_IsSkinRefreshed;
    public bool IsSkinRefreshed
    {
        get => m_IsSkinRefreshed;
        set
        {
            if (value && !m_IsSkinRefreshed)
            {
                m_IsSkinRefreshed = true;
                SubscribeEvents(true);
            }
            else if (!value && m_IsSkinRefreshed)
            {
                m_IsSkinRefreshed = false;
                SubscribeEvents(false);
            }
        }
    }

    /// <summary>
    /// Awake replaces this with all PlayerSkin children, inactive ones included, so Inspector
    /// values don't outlive Awake.
    /// </summary>
    [SerializeField]
    private PlayerSkin[] m_PlayerSkins;
    public PlayerSkin PlayerSkin
    {
        get
        {
            if (m_PlayerSkins == null)
            {
                m_PlayerSkins = GetComponentsInChildren<PlayerSkin>(true);
            }
            
            // An index outside the array throws IndexOutOfRangeException.
            return m_PlayerSkins[m_PlayerSkinIndex];
        }
    }

    [SerializeField]
    private PlayerSkinData m_SkinData;
    private Material m_Material;
    /// <summary>
    /// Write-only; it applies the material to whichever skin m_PlayerSkinIndex currently points at.
    /// </summary>
    public Material Material
    {
        set
        {
            m_Material = value;
            PlayerSkin.Material = m_Material;
        }
    }

    public Animator Animator
    {
        get { return PlayerSkin.Animator; }
        set => PlayerSkin.Animator = value;
    }

    private void Awake()
    {
        m_PlayerSkins           = GetComponentsInChildren<PlayerSkin>(true);
        m_InventoryManager      = SingletonMB<InventoryManager>.Instance;
        IsSkinRefreshed         = true;
        m_PlayerSkinIndex       = m_InventoryManager.GetPlayerSkin().m_SkinID;
        // Must follow the index assignment, or the colour would go to skin 0 instead of the
        // selected skin.
        Material                = m_InventoryManager.GetPlayerTeamColor().m_TeamMat;
    }

    private void OnDestroy()
    {
        IsSkinRefreshed = false;
    }

    /// <summary>Subscribes or Unsubscribes to game events.</summary>
    /// <param name="_IsSubscribed">true to subscribe false to unsubscribe.</param>
    private void SubscribeEvents(bool _IsSubscribed)
    {
        if (_IsSubscribed)
        {
            m_InventoryManager.OnPlayerSkinChanged += OnPlayerSkinChanged;
            m_InventoryManager.OnTeamColorChanged  += OnTeamColorChanged;
        }
        else
        {
            m_InventoryManager.OnPlayerSkinChanged -= OnPlayerSkinChanged;
            m_InventoryManager.OnTeamColorChanged  -= OnTeamColorChanged;
        }
    }

    private void OnTeamColorChanged(TeamColorData _Newcolor)
    {
        // Only stored here; the current skin is recoloured on the next skin change or Material
        // assignment.
        m_Material = _Newcolor.m_TeamMat;
    }

    private void OnPlayerSkinChanged(PlayerSkinData _SkinData)
    {
        m_PlayerSkinIndex = _SkinData.m_SkinID;
        // Switching the index first makes this assignment recolour the newly selected skin.
        Material = m_Material;
    }
    // API ---------------------------------------------------------------------
    /// <summary>Plays the specified animation.</summary>
    /// <param name="_Animation">The animation to play.</param>
    public void PlayAnimation(string _Animation)
    {
        // Each call picks a random speed in the range 0.7 to 1.3, for example 0.9, before playing.
        Animator.speed = UnityEngine.Random.Range(0.7f, 1.3f);
        Animator.Play(_Animation);
    }
    
    /// <summary>Activates a specified skin.</summary>
    /// <param name="_Index">The specified skin index.</param>
    public void ActiveSkin(int _Index)
    {
        // The index changes which skin the properties target, and the loop leaves active only the
        // child whose ID equals _Index.
        this.m_PlayerSkinIndex = _Index;

        for (int sIndex = 0; sIndex < m_PlayerSkins.Length; sIndex++)
        {
            m_PlayerSkins[sIndex].CheckActivation(_Index);
        }
    }

    public void RefreshSkins(bool _IsRefresh)
    {
        for (int sIndex = 0; sIndex < m_PlayerSkins.Length; sIndex++)
        {
            m_PlayerSkins[sIndex].IsSkinRefreshed = _IsRefresh;
        }
    }
}
