using System;
using System.Linq;
using System.Reflection;
using Rendania.Controller;
using Rendania.Controller.Meta;
using Rendania.Intro;
using Rendania.Tools.Runtime;
using Rendania.View;
using Rendania.View.Loading;
using Rendania.View.Popups.GameMenu;
using Rendania.View.SaveSupport;
using Rendania.WorldMap.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Rendania.Host
{
    /// What Unity would find in each scene of the game: the objects whose classes the code holds for that scene.
    /// Unity's scene files are not part of this project: every object is a blank placeholder of its component types,
    /// whose serialized references are blank placeholders too (UnityEngine.Serializer.Placeholder), in the state the
    /// editor saved them in (each component's EditorSetUp has run: references found, popups' contents hidden).
    public static partial class Scenes
    {
        public const string First = MainController.TransitionScene;

        /// An object of a scene: its path (the last name is the object's; the rest names an object already built
        /// in the scene, e.g. a placeholder made for a serialized field) and its components.
        static (string path, Type[] components) O(string path, params Type[] components) => (path, components);

        static (string scene, (string path, Type[] components)[] objects)[] Contents() => new[]
        {
            (MainController.TransitionScene, Transition),
            (MainController.MenuScene, Menu),
            (MainController.WorldMapScene, WorldMap),
            (MainController.GameScene, Game),
            (MainController.IntroScene, Intro),
        };

        static readonly (string path, Type[] components)[] Transition =
        {
            O("MainController", typeof(MainController), typeof(ListenerVolumeAdjuster)),
            O("MainController/FPS", typeof(FpsCounter)),
            O("MainController/ExperimentalWatermark", typeof(ExperimentalWatermark)),
            O("MainController/SaveCorruptionPopup", typeof(SaveCorruptionPopup)),
            O("MainController/MetaSaveSupportPopup", typeof(MetaSaveSupportPopup)),
            O("MainController/CapitalSaveSupportPopup", typeof(CapitalSaveSupportPopup)),
            O("MainController/WorldSaveSupportPopup", typeof(WorldSaveSupportPopup)),
            O("MainController/GameSaveSupportPopup", typeof(GameSaveSupportPopup)),
            O("MetaController", typeof(MetaController), typeof(MetaTimeController)),
            O("MainController/DevConsole", typeof(QuantumConsoleInputLocker)),
        };

        static readonly (string path, Type[] components)[] Intro = { O("Intro", typeof(IntroController)) };

        /// Objects that the scenes hold hidden until the code shows them.
        /// Components that the scenes hold disabled until the code enables them: the dev console (debug builds only).
        static readonly string[] savedDisabled = { "MainController/DevConsole/console" };

        static string[] SavedInactive() => new[] { "MainController/errorPopup" }.Concat(MenuInactive).Concat(WorldMapInactive).Concat(GameInactive).ToArray();

        public static void Register()
        {
            foreach (var (scene, objects) in Contents())
                SceneManager.RegisterScene(scene, () => Build(objects));
        }

        static void Build((string path, Type[] components)[] objects)
        {
            new GameObject("EventSystem", typeof(EventSystem));
            foreach (var (path, components) in objects)
            {
                var parentPath = path.Contains('/') ? path.Substring(0, path.LastIndexOf('/')) : null;
                var parent = parentPath == null ? null : Find(parentPath);
                Serializer.Placeholder(path.Split('/').Last(), parent, AsSaved, components);
            }
        }

        /// The root object of that path, or a child along it (made blank where the scene has nothing there yet).
        static Transform Find(string path)
        {
            var names = path.Split('/');
            var current = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.parent == null && t.name == names[0]);
            current ??= new GameObject(names[0], typeof(RectTransform)).transform;
            foreach (var name in names.Skip(1))
            {
                var child = current.Find(name);
                if (child == null)
                {
                    child = new GameObject(name, typeof(RectTransform)).transform;
                    child.SetParent(current, false);
                }
                current = child;
            }
            return current;
        }

        /// The options' sliders whose values are not 0..1 (multipliers and scales, 1 by default), with the range the
        /// popup's prefab gives them; the volumes keep 0..1.
        static readonly (string slider, float min, float max)[] optionsSliders =
        {
            ("cameraMouseSensitivitySlider", 0.1f, 3f), ("cameraKeyboardSensitivitySlider", 0.1f, 3f), ("cameraRotationSensitivitySlider", 0.1f, 3f),
            ("uiSizeSlider", 0.5f, 2f), ("textsSizeSlider", 0.5f, 2f),
        };

        /// The state the editor leaves components in: their EditorSetUp (an editor-only setup) has run, the options'
        /// sliders have their ranges, and the close buttons of the popups and screens go back with the Back action
        /// (Escape), as their prefabs' BackableButton does.
        static void AsSaved(GameObject root)
        {
            foreach (var component in root.GetComponentsInChildren<MonoBehaviour>(true))
                EditorSetUp(component.GetType())?.Invoke(component, null);
            foreach (var options in root.GetComponentsInChildren<OptionsPopup>(true))
                foreach (var (slider, min, max) in optionsSliders)
                {
                    var control = Field<Slider>(options, slider);
                    control.minValue = min;
                    control.maxValue = max;
                }
            foreach (var component in root.GetComponentsInChildren<MonoBehaviour>(true))
                if (component.GetType().GetField("closeButton", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(component) is Button close
                    && close.GetComponent<BackableButton>() == null)
                    close.gameObject.AddComponent<BackableButton>();
            var rootPath = PathOf(root.transform) + "/";
            foreach (var path in SavedInactive().Where(p => p.StartsWith(rootPath)))
                root.transform.Find(path.Substring(rootPath.Length))?.gameObject.SetActive(false);
            if (SavedInactive().Contains(PathOf(root.transform)))
                root.SetActive(false);
            foreach (var path in savedDisabled.Where(p => p.StartsWith(rootPath)))
                foreach (var behaviour in root.transform.Find(path.Substring(rootPath.Length))?.GetComponents<Behaviour>() ?? new Behaviour[0])
                    behaviour.enabled = false;
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        static MethodInfo EditorSetUp(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethod("EditorSetUp", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                    return method;
            }
            return null;
        }
    }
}
