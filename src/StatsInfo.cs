/// <summary>
/// One player's match statistics, counted by StatsRecorder.
/// </summary>
[System.Serializable]
public struct StatsInfo
{
    public float m_Yards;
    public int m_TouchDown;
    public int m_Tackle;
}
