/*
 * One of several skin models under a character, each active only while its m_SkinID matches the
 * skin selected in the inventory. Setting IsSkinRefreshed to true in Awake subscribes it to
 * inventory skin and colour changes, and destroying it unsubscribes it. A skin change toggles
 * activation, and a colour change recolours the model through its own renderer slot.
 */
using UnityEngine;

[DefaultExecutionOrder(10)]
public class PlayerSkin : MonoBehaviour
{
    private InventoryManager m_InventoryManager;

    public int m_SkinID;
    public int m_MaterialIndex;

    [SerializeField]
    private SkinnedMeshRenderer m_SkinColor;
    private Material m_Material;
    private Animator m_Animator;

    public Animator Animator { get => m_Animator; set => m_Animator = value; }

    /// <summary>
    /// Copies the renderer's materials array, swaps slot m_MaterialIndex and writes it back, so
    /// m_SkinColor must be assigned in the Inspector.
    /// </summary>
    public Material Material
    {
        get => m_Material;
        set
        {
            m_Material = value;

            var materials = m_SkinColor.materials;
            materials[m_MaterialIndex] = value;
            m_SkinColor.materials = materials;
        }
    }

    private bool m_IsSkinRefreshed;
    public bool IsSkinRefreshed
    {
        get => m_IsSkinRefreshed;
        set
        {
            // Only real transitions subscribe or unsubscribe, so repeated true or false values
            // never add duplicate handlers.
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

    private void Awake()
    {
        m_InventoryManager  = SingletonMB<InventoryManager>.Instance;
        m_Animator          = GetComponent<Animator>();
        IsSkinRefreshed     = true;

        // Checked here so that only the selected skin is active from the start.
        gameObject.SetActive(m_InventoryManager.GetPlayerSkin().m_SkinID == m_SkinID);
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
        Material = _Newcolor.m_TeamMat;
    }

    private void OnPlayerSkinChanged(PlayerSkinData _Data)
    {
        // Deactivated skins still get this event, because SetActive does not remove delegate
        // handlers, so a skin can switch itself back on.
        CheckActivation(_Data.m_SkinID);
        // Reapplies the stored material.
        Material = m_Material;
    }

    // API ---------------------------------------------------------------------
    public void CheckActivation(int _Index)
    {
        gameObject.SetActive(_Index == m_SkinID);
    }
}
