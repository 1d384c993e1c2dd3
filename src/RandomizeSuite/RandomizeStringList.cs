using System.Collections.Generic;
using UnityEngine;

namespace RandomizeSuite
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "StringsPool", menuName = "Randomize Suite/Strings Pool", order = 1)]
    public class StringPool : ScriptableObject
    {
        [SerializeField]
        public List<string> strings = new List<string>();
    }

    /// <summary>
    /// Draws random strings, such as names, from a pool.
    /// </summary>
    public class RandomizeStringList
    {
        public static readonly RandomizeStringList instance = new RandomizeStringList();

        public string GetRandomString(StringPool _Pool)
        {
            return _Pool.strings[Random.Range(0, _Pool.strings.Count)];
        }

        /// <summary>
        /// _Count strings, each drawn once unless _AllowRepeats; fewer when the pool runs out.
        /// </summary>
        public List<string> GetRandomStrings(StringPool _Pool, int _Count, bool _AllowRepeats = false)
        {
            List<string> l_Left = new List<string>(_Pool.strings);
            List<string> l_Strings = new List<string>();
            while (l_Strings.Count < _Count && l_Left.Count > 0)
            {
                int l_Index = Random.Range(0, l_Left.Count);
                l_Strings.Add(l_Left[l_Index]);
                if (!_AllowRepeats) { l_Left.RemoveAt(l_Index); }
            }
            return l_Strings;
        }
    }
}
