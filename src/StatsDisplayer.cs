using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the user's match statistics on the result screens.
/// </summary>
public class StatsDisplayer : MonoBehaviour
{
    public Text m_Yards;
    public Text m_TouchDowns;
    public Text m_Tackles;

    public void DisplayStats(StatsInfo _Stats)
    {
        m_Yards.text = Mathf.RoundToInt(_Stats.m_Yards).ToString();
        m_TouchDowns.text = _Stats.m_TouchDown.ToString();
        m_Tackles.text = _Stats.m_Tackle.ToString();
    }
}
