// Stand-in for Steamworks.NET: no Steam client runs here, so Steam never initializes; as in Steamworks.NET, calls
// that need the client throw InvalidOperationException("Steamworks is not initialized."), callbacks never fire,
// and RunCallbacks has nothing to dispatch.
using System;

namespace Steamworks
{
    public struct AppId_t : IEquatable<AppId_t>
    {
        public static readonly AppId_t Invalid = new AppId_t(0u);

        public uint m_AppId;

        public AppId_t(uint value) => m_AppId = value;

        public bool Equals(AppId_t other) => m_AppId == other.m_AppId;
        public override bool Equals(object other) => other is AppId_t id && Equals(id);
        public override int GetHashCode() => m_AppId.GetHashCode();
        public override string ToString() => m_AppId.ToString();
    }

    public struct CGameID : IEquatable<CGameID>
    {
        public ulong m_GameID;

        public CGameID(AppId_t appId) => m_GameID = appId.m_AppId;

        public static explicit operator ulong(CGameID that) => that.m_GameID;

        public bool Equals(CGameID other) => m_GameID == other.m_GameID;
        public override bool Equals(object other) => other is CGameID id && Equals(id);
        public override int GetHashCode() => m_GameID.GetHashCode();
        public override string ToString() => m_GameID.ToString();
    }

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None = 0,
        k_EOverlayToStoreFlag_AddToCart = 1,
        k_EOverlayToStoreFlag_AddToCartAndShow = 2
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public bool m_bGroupAchievement;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
        public bool m_bUserInitiated;
        public AppId_t m_nAppID;
    }

    public sealed class Callback<T> : IDisposable
    {
        public delegate void DispatchDelegate(T param);

        public Callback(DispatchDelegate func) { }

        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);

        public void Dispose() { }
    }

    static class Client
    {
        public static void Test()
        {
            if (!SteamAPI.initialized)
                throw new InvalidOperationException("Steamworks is not initialized.");
        }
    }

    public static class SteamAPI
    {
        internal static bool initialized;

        // No Steam client runs here: initialization fails.
        public static bool Init() => initialized = false;

        public static void Shutdown() => initialized = false;

        // No callback is ever pending.
        public static void RunCallbacks() { }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            Client.Test();
            return "";
        }

        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag) => Client.Test();
    }

    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName)
        {
            Client.Test();
            return false;
        }

        public static bool StoreStats()
        {
            Client.Test();
            return false;
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            Client.Test();
            return AppId_t.Invalid;
        }
    }
}
