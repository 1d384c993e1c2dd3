using UnityEngine;

/// <summary>
/// Gives the scene's one object of type T, found on first access (inactive ones too) and cached.
/// A destroyed object compares equal to null, so after a scene load the new scene is searched
/// again; null when the scene holds none.
/// </summary>
public class SingletonMB<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = FindObjectOfType<T>(true);

            return s_Instance;
        }
    }
}
