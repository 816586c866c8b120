// Stand-in for Steamworks.NET, with a plain Steam client signed in: the game runs as Steamworks' test app 480
// (Spacewar, which any developer may use) for the user "Player". Nothing reaches Steam: an achievement set and
// stored and the overlay's store page are printed, and their callbacks are dispatched by RunCallbacks, as Steam's are.
// As in Steamworks.NET, calls before SteamAPI.Init throw InvalidOperationException("Steamworks is not initialized.").
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public struct AppId_t : IEquatable<AppId_t>
    {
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

        static readonly List<Callback<T>> registered = new List<Callback<T>>();
        readonly DispatchDelegate func;

        public Callback(DispatchDelegate func)
        {
            this.func = func;
            registered.Add(this);
        }

        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);

        public void Dispose() => registered.Remove(this);

        // Steam's answer, dispatched to the registered callbacks at the next RunCallbacks
        internal static void Post(T param) => SteamAPI.pending.Enqueue(() =>
        {
            foreach (var callback in registered.ToArray())
                callback.func(param);
        });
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
        internal static readonly Queue<Action> pending = new Queue<Action>();

        // The client is running and signed in.
        public static bool Init() => initialized = true;

        public static void Shutdown()
        {
            initialized = false;
            pending.Clear();
        }

        public static void RunCallbacks()
        {
            while (initialized && pending.Count > 0)
                pending.Dequeue()();
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            Client.Test();
            return "Player";
        }

        // The overlay opens on the app's store page.
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
            Client.Test();
            Debug.Log($"[Steamworks] Overlay: the store page of app {nAppID}");
            Callback<GameOverlayActivated_t>.Post(new GameOverlayActivated_t { m_bActive = 1, m_nAppID = SteamUtils.GetAppID() });
        }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();
        static readonly List<string> unstored = new List<string>();

        // An achievement not yet achieved is unlocked once the stats are stored.
        public static bool SetAchievement(string pchName)
        {
            Client.Test();
            if (achieved.Add(pchName))
                unstored.Add(pchName);
            Debug.Log($"[Steamworks] Achievement set: {pchName}");
            return true;
        }

        public static bool StoreStats()
        {
            Client.Test();
            foreach (var name in unstored)
            {
                Debug.Log($"[Steamworks] Achievement stored: {name}");
                Callback<UserAchievementStored_t>.Post(new UserAchievementStored_t { m_nGameID = SteamUtils.GetAppID().m_AppId, m_rgchAchievementName = name });
            }
            unstored.Clear();
            return true;
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            Client.Test();
            return new AppId_t(480);
        }
    }
}
