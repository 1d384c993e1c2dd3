using UnityEngine;

/// <summary>
/// The ranks in order, each with the XP it costs to pass.
/// </summary>
public class RankData : ScriptableObject
{
    [System.Serializable]
    public class Rank
    {
        public string m_RankName;
        public Sprite m_RankVisual;
        public int m_XP;
        public Color m_RankColor;
    }

    public Rank[] m_Ranks;
}
