/*
 * Controls a name tag whose visibility depends on the player's cohort. Start turns the cohort into
 * a display mode, SetLabel writes the text, and Show activates the tag for everyone, only for
 * leaders, or for no one. Hide always deactivates it.
 */
using UnityEngine;
using TMPro;

public class PlayerLabel : MonoBehaviour
{
    public enum EDisplayMode
    {
        NONE,
        LEADER,
        ALL,
    }

    Sprite m_DefaultSprite = null;
    Sprite DefaultSprite
    {
        get
        {
            if(m_DefaultSprite == null)
            {
                // Looked up lazily, including inactive children, and cached after the first
                // access.
                m_DefaultSprite = GetComponentInChildren<SpriteMask>(true).sprite;
            }
            return m_DefaultSprite;
        }
    }
    TextMeshPro m_LabelName = null;
    bool m_IsLeader = false;
    EDisplayMode m_DisplayMode;
    bool m_Init = false;

    void Awake()
    {
        m_LabelName = GetComponentInChildren<TextMeshPro>();
    }
    void Start()
    {
        GetDisplayMode();
    }

    private void GetDisplayMode()
    {
        // Any cohort other than the two listed strings, including null, falls to NONE and hides
        // every label.
        string cohort = CyveBex.GetPlayerCohort();
        switch (cohort)
        {
            case "With_FakeIo_LeaderName": m_DisplayMode = EDisplayMode.LEADER; break;
            case "With_FakeIo_TeamMembersName": m_DisplayMode = EDisplayMode.ALL; break;
            default: m_DisplayMode = EDisplayMode.NONE; break;
        }
        m_Init = true;
    }

    // API---------------------------------------------------------------------
    public void SetLabel(TeamColorData _ColorData, string _Name)
    {
        Debug.Log("姓名  text = "+_Name);
        // Only a name equal to "You" after trimming gets the first fixed text; every other name,
        // including an empty one, gets the second.
        if (_Name.Trim()=="You"){
            _Name = "己方战队";
        }else{
            _Name = "敌方战队";
        }
        m_LabelName.text = _Name;

        // SetLabel may run before Start, so the mode is read here when needed; Start reads it
        // again afterwards.
        if(!m_Init) GetDisplayMode();
    }
    public void SetLeader(bool _Leader)
    {
        m_IsLeader = _Leader;
    }
    public void Show()
    {
        bool l_Show = false;

        // NONE and non-leaders in LEADER mode leave l_Show false, so Show deactivates the tag.
        switch(m_DisplayMode)
        {
            case EDisplayMode.ALL:
                l_Show = true;
                break;
            case EDisplayMode.LEADER:
                if(m_IsLeader) l_Show = true;
                break;
        }
        gameObject.SetActive(l_Show);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
