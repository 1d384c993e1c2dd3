// Stand-in for the Presage utilities (Presage): not the package. The list shuffle that src calls,
// drawn from UnityEngine.Random so that a fixed seed repeats it.
using System.Collections.Generic;
using UnityEngine;

namespace Presage
{
    public static class ListExtensions
    {
        public static void Shuffle<T>(this List<T> _List)
        {
            for (int i = _List.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T item = _List[i];
                _List[i] = _List[j];
                _List[j] = item;
            }
        }
    }
}
