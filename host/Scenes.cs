using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Rendania.Host
{
    /// What Unity would find in each scene of the game: the objects whose classes the code holds for that scene.
    /// Unity's scene files are not part of this project: every object is a blank placeholder of its component types,
    /// whose serialized references are blank placeholders too (see UnityEngine.Serializer.Placeholder).
    public static class Scenes
    {
        public const string First = "Menu";

        /// Scene name, then its objects: each a name and the game classes (by name) on it.
        static readonly (string scene, (string name, string[] components)[] objects)[] contents =
        {
            ("Menu", new[]
            {
                ("MainController", new[] { "MainController" }),
                ("MetaController", new[] { "MetaController", "MetaTimeController" }),
            }),
            ("WorldMap", new (string, string[])[0]),
            ("Game", new (string, string[])[0]),
            ("Intro", new (string, string[])[0]),
            ("Transition", new (string, string[])[0]),
        };

        public static void Register()
        {
            foreach (var (scene, objects) in contents)
                SceneManager.RegisterScene(scene, () => Build(objects));
        }

        static void Build((string name, string[] components)[] objects)
        {
            new GameObject("EventSystem", typeof(EventSystem));
            foreach (var (name, components) in objects)
            {
                var types = components.Select(GameType).Where(t => t != null).ToArray();
                if (types.Length == 0)
                    continue;
                Serializer.Placeholder(name, null, types);
            }
        }

        static Type GameType(string name)
            => typeof(Scenes).Assembly.GetReferencedAssemblies()
                .Select(a => AppDomain.CurrentDomain.Load(a))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
    }
}
