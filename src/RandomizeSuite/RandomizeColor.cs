/*
 * Gives a list of mesh renderers one colour picked at random from a ColorsPool asset. This runs at
 * Start when atStart is set, or whenever RandomColorize is called. ColorsPool is a
 * ScriptableObject holding the colour list and can be created from the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RandomizeSuite
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "ColorsPool", menuName = "Randomize Suite/Colors Pool", order = 1)]
    public class ColorsPool : ScriptableObject
    {
        [SerializeField]
        public List<Color> colors = new List<Color>();
    }

    public class RandomizeColor : MonoBehaviour
    {
        public ColorsPool colorsPool;

        public bool atStart = true;

        public List<MeshRenderer> meshesRenderer = new List<MeshRenderer>();

        private void Start()
        {
            if (!atStart) return;
            RandomColorize();
        }

        public void RandomColorize()
        {
            if (colorsPool == null || colorsPool.colors.Count == 0 || meshesRenderer.Count == 0) return;

            // The int overload of Random.Range excludes its maximum, so a pool of 4 colours gives
            // an index from 0 to 3. One colour is drawn per call and shared by all renderers.
            Color colorToGive = colorsPool.colors[Random.Range(0, colorsPool.colors.Count)];

            for (int i = 0; i < meshesRenderer.Count; i++)
            {
                // Reading Renderer.materials gives each renderer its own material instances, so
                // the colour change doesn't reach other objects that share the material asset.
                for (int materialIndex = 0; materialIndex < meshesRenderer[i].materials.Length; materialIndex++)
                {
                    meshesRenderer[i].materials[materialIndex].color = colorToGive;
                }
            }
        }
    }

}
