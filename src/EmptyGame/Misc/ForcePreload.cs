/*
 * An empty Awake gives this component no behaviour of its own.
 */
using UnityEngine;

namespace EmptyGame.Misc
{
    public class ForcePreload : MonoBehaviour
    {
        void Awake()
        {
        }
    }
}
