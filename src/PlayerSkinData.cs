using UnityEngine;


[CreateAssetMenu(menuName = "Data/PlayerSkin", fileName = "PlayerSkinData01")]
public class PlayerSkinData : UnlockableData
{

    [Header("PlayerSkin Data")]
    public Sprite m_Icon;

    /// <summary>
    /// Index of the PlayerSkin child that shows this skin in a PlayerSkinController.
    /// </summary>
    public int m_SkinID;

    /// <summary>
    /// Model spawned by CharacterSkinController; it holds a CharacterSkin.
    /// </summary>
    public GameObject m_SkinPrefab;
    public Vector3 m_PrefabPositionOffset;

    /// <summary>
    /// The skin keeps its own material instead of the team colour.
    /// </summary>
    public bool m_IsMaterialLocked;

    public override void Show(UnityEngine.UI.Image _Icon)
    {
        _Icon.color = Color.white;
        _Icon.sprite = m_Icon;
    }
}
