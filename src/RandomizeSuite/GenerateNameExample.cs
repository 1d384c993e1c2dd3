/*
 * Logs ten strings drawn from stringsPool through the RandomizeStringList singleton when the scene
 * starts. FormerlySerializedAs lets data serialized under the name namesPool load into
 * stringsPool.
 */
using System.Collections.Generic;
using UnityEngine;
using RandomizeSuite;

namespace RandomizeSuite

{
    public class GenerateNameExample : MonoBehaviour
    {
        [UnityEngine.Serialization.FormerlySerializedAs("namesPool")] public StringPool stringsPool;

        List<string> names = new List<string>();

        void Start()
        {
            names = RandomizeStringList.instance.GetRandomStrings(stringsPool, 10);

            foreach (var item in names)
            {
                Debug.Log(item);
            }
        }
    }
}
