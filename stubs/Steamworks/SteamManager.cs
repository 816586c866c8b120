// Stand-in for Steamworks.NET's SteamManager script (global namespace, as shipped): it starts Steam when it wakes;
// no Steam client runs here, so Initialized stays false.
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
        if (!initialized)
            Debug.LogWarning("[Steamworks.NET] SteamAPI_Init() failed: no Steam client runs here.");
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
