/*
 * Unlockable celebration asset pairing a menu icon with a CelebrationAnim reference, and Show
 * draws the icon untinted.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Data/Celebration", fileName = "CelebrationData01")]
public class CelebrationData : UnlockableData
{

    public Sprite m_Icon;

    public CelebrationAnim m_CelebrationAnim;

    public override void Show(UnityEngine.UI.Image _Icon)
    {
        _Icon.color = Color.white;
        _Icon.sprite = m_Icon;
    }
}
