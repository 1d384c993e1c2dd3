/*
 * Places one random prefab under each of a list of dummy objects. Each GameObjectToChange pairs a
 * dummy with a GameObjectPool asset. RandomizeGameObjects runs at Start when atStart is set, or on
 * demand, and instantiates one pick from the pool as a child of the dummy at its local origin. The
 * add, remove and clear methods edit that list one entry at a time or all at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RandomizeSuite
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "GameObjectsPool", menuName = "Randomize Suite/GameObjects Pool", order = 1)]
    public class GameObjectPool : ScriptableObject
    {
        [SerializeField]
        public List<GameObject> gameobjects = new List<GameObject>();
    }

    [System.Serializable]
    public class GameObjectToChange
    {
        public GameObject gameobjectDummy;
        public GameObjectPool gameobjectPool;
    }

    public class RandomizeObject : MonoBehaviour
    {
        public bool atStart = true;

        public List<GameObjectToChange> gameobjectToRandomized = new List<GameObjectToChange>();


        // Start is called before the first frame update
        void Start()
        {
            if (!atStart) return;
            RandomizeGameObjects();
        }


        /// <summary>
        /// Entries without a dummy, without a pool, with an empty pool or a null pick are skipped.
        /// </summary>
        public void RandomizeGameObjects()
        {
            if (gameobjectToRandomized.Count == 0) return;

            foreach (GameObjectToChange goToChange in gameobjectToRandomized)
            {
                if (goToChange.gameobjectDummy == null || goToChange.gameobjectPool == null) continue;

                if (goToChange.gameobjectPool.gameobjects.Count > 0)
                {
                    // The int overload of Random.Range excludes its upper bound, so a pool of 3
                    // prefabs gives index 0, 1 or 2.
                    GameObject goToGive = goToChange.gameobjectPool.gameobjects[Random.Range(0, goToChange.gameobjectPool.gameobjects.Count)];

                    if (goToGive != null)
                    {
                        // Each call adds new children and removes none, so running it twice leaves
                        // two instances under each dummy.
                        GameObject goToPlace = Instantiate(goToGive.gameObject, goToChange.gameobjectDummy.transform);

                        // Instantiating under a parent makes the prefab's own position the local
                        // position, so this zeroes it and places the copy exactly on the dummy.
                        goToPlace.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }

        public void AddNewElement()
        {
            gameobjectToRandomized.Add(new GameObjectToChange());
        }

        public void RemoveLastElement()
        {
            // On an empty list this does nothing.
            if (gameobjectToRandomized.Count > 0)
            {
                gameobjectToRandomized.RemoveAt(gameobjectToRandomized.Count - 1);
            }
        }

        public void RemoveSpecificElement(int _index)
        {
            // There is no bounds check, so an index outside the list throws
            // ArgumentOutOfRangeException from List.RemoveAt.
            gameobjectToRandomized.RemoveAt(_index);
        }

        public void ClearList()
        {
            gameobjectToRandomized.Clear();
        }

    }

}
