/*
 * Unity asset for an unlockable ball skin. It holds the skin's icon and a BallSkin prefab, and
 * Show draws the icon untinted.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Data/BallSkin", fileName = "BallSkinData01")]
public class BallSkinData : UnlockableData
{

    [Header("BallSkin Data")]
    public Sprite m_Icon;

    public BallSkin m_BallSkinPrefab;


    public int SkinID
    {
        get;
        private set; 
    }

    public override void Load()
    {
        base.Load();

        // SkinID copies ID as it stands when Load runs, so a later SetID call does not reach it.
        SkinID = ID;
    }

    public override void Show(UnityEngine.UI.Image _Icon)
    {
        _Icon.color = Color.white;
        _Icon.sprite = m_Icon;
    }
}
