/*
 * Keeps a single RemoteManager alive across scene loads and picks the player's cohort at start,
 * either from Unity Remote Settings or from the cohort stored in the RemoteSettings asset.
 */
using UnityEngine;
using RemoteTool;

public class RemoteManager : MonoBehaviour
{
    [HideInInspector]
    public RemoteTool.RemoteSettings remoteSettings;
    [ReadOnly]
    public string actualCohort;

    public static RemoteManager instance;

    public void InitGame()
    {
        // When nothing is assigned in the Inspector, the asset named RemoteSettings is loaded from
        // a Resources folder.
        if (remoteSettings == null)
        {
            remoteSettings = Resources.Load<RemoteTool.RemoteSettings>("RemoteSettings");
        }

        // Index 0 reads the remote VERSION key and falls back to WithoutPass when that key is
        // absent.
        if (remoteSettings.index == 0)
        {
            actualCohort = UnityEngine.RemoteSettings.GetString("VERSION", "WithoutPass");
        }
        else
        {
            actualCohort = remoteSettings.cohort;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        InitGame();
    }
}
