using UnityEngine;

namespace History
{
    /// <summary>
    /// One side of a recorded match.
    /// </summary>
    [System.Serializable]
    public class Team
    {
        public Color Color;
        public string Name;
        public int Score;
        public float Possession;
        public int Rank;
    }
}
