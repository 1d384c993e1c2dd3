/*
 * Adds a light haptic pulse to each Button found when Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEvents : MonoBehaviour
{
    private Button[] buttons;

    [SerializeField]
    private bool m_IsHapticActiveOnClick = true;

    private void Awake()
    {
        // Only buttons that are active when Awake runs are found, and buttons created later get no
        // listener.
        buttons = FindObjectsOfType<Button>();

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.AddListener(OnAnyButtonClicked);
        }
    }

    private void OnAnyButtonClicked()
    {        
        // The serialized flag is read on each click, so it can be turned off at runtime.
        if(m_IsHapticActiveOnClick)
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Light);
    }
}
