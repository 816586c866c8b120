// Stand-in for Steamworks.NET's SteamManager script (global namespace, as shipped): it starts Steam when it wakes
// (the stand-in's signed-in client, so Initialized is true) and shuts it down when destroyed.
using Steamworks;
using UnityEngine;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
    static SteamManager instance;
    bool initialized;

    public static bool Initialized => instance != null && instance.initialized;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = SteamAPI.Init();
    }

    void OnDestroy()
    {
        if (instance != this)
            return;
        instance = null;
        if (initialized)
            SteamAPI.Shutdown();
    }
}
