// Stand-in for Unity's UnityEngine.SceneManagement: scenes are loaded by name; what a scene holds is supplied by the
// host (Unity's scene files are not part of this project) through SceneManager.RegisterScene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(int handle) => this.handle = handle;

        public int handle { get; }
        public string name => SceneManager.NameOf(handle);

        public override bool Equals(object obj) => obj is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> contents = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly Dictionary<int, string> loaded = new Dictionary<int, string>();
        static readonly Queue<(string name, LoadSceneMode mode, AsyncOperation operation)> pending = new Queue<(string, LoadSceneMode, AsyncOperation)>();
        static int nextHandle = 1;
        static int activeHandle = 1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static int LoadingSceneHandle { get; private set; } = 1;

        /// What the named scene holds: the host's builder creates its objects. The order of registration is the build order.
        public static void RegisterScene(string name, Action build)
        {
            contents[name] = build;
            if (!buildOrder.Contains(name))
                buildOrder.Add(name);
        }

        public static Scene GetActiveScene() => new Scene(activeHandle);

        public static bool SetActiveScene(Scene scene)
        {
            if (!loaded.ContainsKey(scene.handle))
                return false;
            var previous = GetActiveScene();
            activeHandle = LoadingSceneHandle = scene.handle;
            activeSceneChanged?.Invoke(previous, scene);
            return true;
        }

        internal static string NameOf(int handle) => loaded.TryGetValue(handle, out var name) ? name : "";

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);

        /// Like Unity, the load happens at the next frame.
        public static void LoadScene(string name, LoadSceneMode mode) => LoadSceneAsync(name, mode);

        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            // A name that was never registered throws an ArgumentException here; Unity instead
            // logs this error, and LoadSceneAsync returns null rather than throwing.
            if (!contents.ContainsKey(name))
                throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            var operation = new AsyncOperation();
            pending.Enqueue((name, mode, operation));
            return operation;
        }

        internal static void ProcessPendingLoads()
        {
            while (pending.Count > 0)
            {
                var (name, mode, operation) = pending.Peek();
                if (!operation.allowSceneActivation)
                    return;
                pending.Dequeue();
                Load(name, mode);
                operation.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var handle in loaded.Keys.ToArray())
                    Unload(handle);
                foreach (var go in GameObject.All.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad && !g.isPrefab).ToArray())
                    Object.DestroyNow(go);
            }

            var scene = new Scene(nextHandle++);
            loaded[scene.handle] = name;
            var previousLoading = LoadingSceneHandle;
            LoadingSceneHandle = scene.handle;
            contents[name]();
            if (mode == LoadSceneMode.Single)
                SetActiveScene(scene);
            else
                LoadingSceneHandle = previousLoading;
            sceneLoaded?.Invoke(scene, mode);
        }

        static void Unload(int handle)
        {
            foreach (var go in GameObject.All.Where(g => g.sceneHandle == handle && g.transform.parent == null && !g.dontDestroyOnLoad && !g.isPrefab).ToArray())
                Object.DestroyNow(go);
            foreach (var go in GameObject.All.Where(g => g.sceneHandle == handle && g.dontDestroyOnLoad).ToArray())
                go.sceneHandle = 0;
            if (loaded.Remove(handle))
                sceneUnloaded?.Invoke(new Scene(handle));
        }

        internal static void Reset()
        {
            pending.Clear();
            loaded.Clear();
            activeHandle = LoadingSceneHandle = nextHandle = 1;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
