/*
 * Unlockable pitch asset holding an icon and a Pitch prefab, and Show draws the icon untinted.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Data/Pitch", fileName = "PitchData01")]
public class PitchData : UnlockableData
{

    [Header("Pitch Data")]
    public Sprite m_Icon;

    public Pitch m_PitchPrefab;


    public int PitchID
    {
        get;
        private set;
    }

    public override void Load()
    {
        base.Load();

        // PitchID takes ID as it is when Load runs.
        PitchID = ID;
    }

    public override void Show(UnityEngine.UI.Image _Icon)
    {
        _Icon.color = Color.white;
        _Icon.sprite = m_Icon;
    }
}
