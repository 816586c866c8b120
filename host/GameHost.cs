using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using QFSW.QC;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Rendania.Host
{
    /// Unity's part: loads the first scene, runs the frame loop, and turns the player's lines into input:
    ///   screen                 the active scene, the texts on the screen, the buttons that can be clicked and those that
    ///                          are not interactable, and what the audio sources play (clip and volume)
    ///   click NAME             a click on the UI object with that name (or the end of its path; NAME#2: the second);
    ///                          a button that is not interactable is said to be so, as the click does nothing
    ///   hover NAME             the pointer over that object (tooltips show)
    ///   click X,Y / hover X,Y  in the settlement, a click on (the pointer over) field X,Y of the map
    ///   rclick NAME / rclick X,Y  a right click on the UI object, or on field X,Y of the map
    ///   key ACTION             an input action (InputConfig's name, e.g. Pause) or a key path (e.g. <Keyboard>/escape)
    ///   scroll AMOUNT          the mouse wheel turned by that amount where the pointer is (over the UI or the map)
    ///   type NAME TEXT         text typed into an input field
    ///   slide NAME VALUE       a slider moved
    ///   choose NAME INDEX      a dropdown option picked
    ///   wait SECONDS           game time passes
    ///   quit                   the application quits
    ///   anything else          a dev console command (the console is on in debug builds only)
    public class GameHost
    {
        /// <summary>
        /// Upper bound on the frames Settle waits for loading to end: 7,200 frames, so a loading
        /// screen that never goes away cannot hang the host.
        /// </summary>
        const int MaxSettleFrames = 60 * 120;
        /// <summary>
        /// Run after most commands so their effects (popups, animations) show before the next line.
        /// "screen", "wait", "quit" and the usage messages skip them.
        /// </summary>
        const int FramesAfterCommand = 30;
        /// <summary>
        /// Counted in real seconds, not frames, because web answers arrive independently of game
        /// time.
        /// </summary>
        const int MaxWebSeconds = 5;

        readonly TextWriter output;
        /// <summary>
        /// The reader thread fills this queue and the frame loop drains it on another thread, so it
        /// has to be a concurrent queue.
        /// </summary>
        readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

        public GameHost(TextWriter output)
        {
            this.output = output;
        }

        public void Boot()
        {
            // The frame loop is reset before the scenes are registered and the first one loads, so
            // a second Boot starts from a clean state.
            FrameLoop.Reset();
            Scenes.Register();
            SceneManager.LoadScene(Scenes.First);
            // Settling here means the first command already sees the loaded first scene.
            Settle();
        }

        public void Run(TextReader input, bool interactive)
        {
            var reading = true;
            // ReadLine blocks, so reading runs on its own thread and frames keep running while no
            // line arrives. As a background thread, a ReadLine still blocked does not keep the
            // process alive once the loop ends.
            var reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    lines.Enqueue(line);
                reading = false;
            }) { IsBackground = true };
            reader.Start();
            if (interactive)
                output.WriteLine("Rendania is running. Commands: screen, click NAME, hover NAME, key ACTION, scroll AMOUNT, type NAME TEXT, slide NAME VALUE, choose NAME INDEX, wait SECONDS, quit; other lines go to the dev console.");

            while (!FrameLoop.QuitRequested)
            {
                // Queued lines run before the next frame. Each Execute runs its own frames.
                if (lines.TryDequeue(out var line))
                {
                    Execute(line);
                    continue;
                }
                // Input has ended and nothing is queued, so the loop stops.
                if (!reading)
                    break;
                FrameLoop.RunFrame();
                // Interactive runs sleep one frame time per frame, so game time roughly follows
                // real time. Piped runs go as fast as frames allow.
                if (interactive)
                    Thread.Sleep((int)(FrameLoop.FrameTime * 1000));
            }
            // Reached when input ran out rather than by a quit, so the application is quit here.
            if (!FrameLoop.QuitRequested)
                Application.Quit();
        }

        /// Runs one line; the game first settles (scenes loaded, loading screen gone), and afterwards runs a moment.
        public void Execute(string line)
        {
            line = line.Trim();
            // Blank and "#" lines return before Settle, so they cost no frames.
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            Settle();
            // Splits only at the first space, so "type NAME TEXT" keeps the spaces in TEXT. The
            // line is non-empty after Trim, so parts[0] always exists.
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts[0].ToLowerInvariant();
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb)
            {
                case "screen":
                    PrintScreen();
                    return;
                // The guarded case has to come before the plain "click": "click 3,4" goes to the
                // map only when GameMap accepts the coordinates. Any other text is taken as an
                // object name.
                case "click" when GameMap.TryParse(rest, out var clickedField):
                    GameMap.Click(clickedField);
                    output.WriteLine($"clicked the map at {rest}");
                    break;
                case "click":
                    Click(rest);
                    break;
                case "rclick" when GameMap.TryParse(rest, out var rightClickedField):
                    GameMap.Click(rightClickedField, KeyCode.Mouse1);
                    output.WriteLine($"right-clicked the map at {rest}");
                    break;
                case "rclick":
                    Act(rest, go => UIInput.Click(go, PointerEventData.InputButton.Right), "right-clicked");
                    break;
                case "hover" when GameMap.TryParse(rest, out var pointedField):
                    GameMap.Point(pointedField);
                    output.WriteLine($"pointer over the map at {rest}");
                    break;
                case "hover":
                    Act(rest, go => { UIInput.Hover(go); return true; }, "pointer over");
                    break;
                case "key":
                    Report(InputSimulation.Trigger(rest) || InputSimulation.PressPath(rest), $"key {rest}", $"no enabled action or key '{rest}'");
                    break;
                case "scroll":
                    // Parsed with the invariant culture, so "0.5" works whatever the machine's
                    // locale. A non-number throws.
                    Input.mouseScrollDelta = new Vector2(0f, float.Parse(rest, CultureInfo.InvariantCulture));
                    output.WriteLine($"scrolled {rest}" + (EventSystem.current.IsPointerOverGameObject() ? " over the UI" : ""));
                    break;
                case "type":
                    var typed = rest.Split(' ', 2);
                    Act(typed[0], go => UIInput.Type(go, typed.Length > 1 ? typed[1] : ""), "typed into");
                    break;
                case "slide":
                    var slid = rest.Split(' ', 2);
                    if (slid.Length < 2) { output.WriteLine("Usage: slide NAME VALUE"); return; }
                    Act(slid[0], go => UIInput.Slide(go, float.Parse(slid[1], CultureInfo.InvariantCulture)), "moved");
                    break;
                case "choose":
                    var chosen = rest.Split(' ', 2);
                    if (chosen.Length < 2) { output.WriteLine("Usage: choose NAME INDEX"); return; }
                    Act(chosen[0], go => UIInput.Choose(go, int.Parse(chosen[1], CultureInfo.InvariantCulture)), "chose on");
                    break;
                case "wait":
                    // Seconds are turned into whole frames, with the remainder dropped. For
                    // example, wait 1.5 with a frame time of 0.02 runs 75 frames.
                    FrameLoop.RunFrames((int)(float.Parse(rest, CultureInfo.InvariantCulture) / FrameLoop.FrameTime));
                    return;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    // The whole line goes to the console, not just the verb.
                    RunConsoleCommand(line);
                    break;
            }
            FrameLoop.RunFrames(FramesAfterCommand);
        }

        /// Frames run until no scene is loading and no loading screen is shown (or a time limit passes), and until the
        /// web requests sent have their answers (or a few seconds of real time pass).
        public void Settle()
        {
            // Two frames run first, so that a scene load just requested shows up as busy before
            // the check begins.
            FrameLoop.RunFrames(2);
            FrameLoop.RunUntil(() => !IsBusy(), MaxSettleFrames);
            var timeout = DateTime.UtcNow.AddSeconds(MaxWebSeconds);
            // Thread.Sleep(1) gives the answers real time to arrive. The deadline stops a request
            // that never answers from blocking the host.
            while (UnityEngine.Networking.UnityWebRequest.Pending > 0 && DateTime.UtcNow < timeout)
            {
                FrameLoop.RunFrame();
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Matched by the type's simple name, so any active, enabled class named LoadingScreen in
        /// any namespace counts as busy.
        /// </summary>
        static bool IsBusy() => Object.FindObjectsOfType<MonoBehaviour>().Any(b => b.GetType().Name == "LoadingScreen" && b.isActiveAndEnabled);

        void RunConsoleCommand(string line)
        {
            var console = Object.FindObjectOfType<QuantumConsole>();
            // A missing or disabled console means the line is not a known command.
            if (console == null || !console.enabled)
            {
                output.WriteLine($"Unknown command '{line}' (the dev console is on in debug builds only).");
                return;
            }
            if (line == "help")
            {
                // Listed in alias order, each as its signature and description.
                foreach (var (alias, description, signature) in QuantumConsoleProcessor.GetAllCommands().OrderBy(c => c.alias))
                    output.WriteLine($"{signature}: {description}");
                return;
            }
            var result = QuantumConsoleProcessor.InvokeCommand(line);
            if (!string.IsNullOrEmpty(result))
                output.WriteLine(result);
        }

        void Act(string name, Func<GameObject, bool> action, string done)
        {
            var target = Find(name);
            if (target == null)
                output.WriteLine($"No object '{name}' on the screen.");
            else
                Report(action(target), $"{done} {PathOf(target.transform)}", $"'{name}' does not take that");
        }

        void Click(string name)
        {
            var target = Find(name);
            // A target that is not interactable gets a hover instead of a click, so any tooltip
            // explaining why it is disabled shows. A null target falls through to Act, which
            // reports it as missing.
            if (target != null && !IsInteractable(ClickHandler(target)))
            {
                UIInput.Hover(target);
                output.WriteLine($"{PathOf(target.transform)} is not interactable: the click does nothing (the pointer is over it).");
            }
            else
                Act(name, go => UIInput.Click(go), "clicked");
        }

        /// The object that takes a click on the target: the first one up from it that handles clicks.
        static GameObject ClickHandler(GameObject target)
        {
            // Walks up the parents, so a click on a button's label reaches the button. If nothing
            // up the chain handles clicks, the target itself is returned.
            for (var t = target.transform; t != null; t = t.parent)
                if (t.GetComponent<IPointerClickHandler>() != null)
                    return t.gameObject;
            return target;
        }

        /// Whether a click on the object does anything: not when all its click handlers are selectables (buttons,
        /// toggles) that are not interactable.
        static bool IsInteractable(GameObject handler)
        {
            var handlers = handler.GetComponents<IPointerClickHandler>();
            // No click handlers counts as interactable, and so does any handler that is not a
            // Selectable. Only all-disabled Selectables make this false.
            return handlers.Length == 0 || handlers.Any(h => !(h is Selectable selectable) || selectable.IsInteractable());
        }

        void Report(bool ok, string done, string failed) => output.WriteLine(ok ? done : failed);

        /// An active object whose name, or the end of whose path, is the given name; clickable ones first.
        /// "NAME#n" picks the n-th of the objects with that name, in the order the screen lists them.
        static GameObject Find(string name)
        {
            var hash = name.LastIndexOf('#');
            // hash > 0 treats a name that starts with "#" as a plain name. For example, "Slot#2"
            // is the second match in FindObjectsOfType order. "#0" or a number past the count
            // gives null. This form skips the clickable-first preference.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out var nth))
            {
                var named = name.Substring(0, hash);
                return Object.FindObjectsOfType<Transform>()
                    .Where(t => t.name == named || PathOf(t) == named || PathOf(t).EndsWith("/" + named, StringComparison.Ordinal))
                    .Select(t => t.gameObject)
                    .ElementAtOrDefault(nth - 1);
            }
            var matches = Object.FindObjectsOfType<Transform>()
                .Where(t => t.name == name || PathOf(t) == name || PathOf(t).EndsWith("/" + name, StringComparison.Ordinal))
                .Select(t => t.gameObject)
                .ToList();
            // Among objects with the same name, the one that handles clicks wins. Otherwise the
            // first match is used.
            return matches.FirstOrDefault(g => g.GetComponent<IPointerClickHandler>() != null) ?? matches.FirstOrDefault();
        }

        void PrintScreen()
        {
            output.WriteLine($"== screen: scene {SceneManager.GetActiveScene().name} ==");
            foreach (var (path, text) in ScreenText.Visible())
                output.WriteLine($"{path}: {text.Replace("\n", " ")}");
            // An object with several click handlers is listed once per handler, so Distinct keeps
            // one entry for it.
            var buttons = Object.FindObjectsOfType<MonoBehaviour>()
                .Where(b => b is IPointerClickHandler && b.isActiveAndEnabled && ScreenText.IsDrawn(b.gameObject))
                .Select(b => b.gameObject)
                .Distinct()
                .ToList();
            // Distinct again on paths, because different objects can share the same path.
            var clickable = buttons.Where(IsInteractable).Select(b => PathOf(b.transform)).Distinct().ToList();
            var inactive = buttons.Where(b => !IsInteractable(b)).Select(b => PathOf(b.transform)).Distinct().ToList();
            output.WriteLine("-- clickable: " + (clickable.Count == 0 ? "none" : string.Join(", ", clickable)));
            if (inactive.Count > 0)
                output.WriteLine("-- not interactable: " + string.Join(", ", inactive));
            foreach (var line in GameMap.Lines())
                output.WriteLine(line);
            var playing = Object.FindObjectsOfType<AudioSource>().Where(s => s.isActiveAndEnabled && s.isPlaying)
                .Select(s => $"{PathOf(s.transform)}: {s.clip.name} at volume {s.volume.ToString("0.##", CultureInfo.InvariantCulture)}").ToList();
            output.WriteLine($"-- audio (master volume {AudioListener.volume.ToString("0.##", CultureInfo.InvariantCulture)}): " + (playing.Count == 0 ? "none" : string.Join(", ", playing)));
        }

        /// <summary>
        /// The full path from the root, for example "Canvas/Panel/Button". It is rebuilt
        /// recursively on every call.
        /// </summary>
        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
