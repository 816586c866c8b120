// Host hook, a stand-in addition that Unity's Input System lacks: the host presses actions and keys through it.
using System;
using System.Collections.Generic;
using System.Linq;
using static UnityEngine.InputSystem.InputActionRebindingExtensions;

namespace UnityEngine.InputSystem
{
    // Trigger performs an action as if its key was pressed and released in this frame; PressPath presses a control
    // ("<Keyboard>/k") of the keyboard or mouse (a name that is none of their controls presses nothing), performing
    // every enabled action bound to it and completing a pending interactive rebinding.
    // Releases happen at the frame loop's EndOfFrame; rebinding waits are checked on its Updating. Interactions
    // (Hold, MultiTap) are not simulated: a press performs the action.
    public static class InputSimulation
    {
        static readonly List<WeakReference<InputActionMap>> maps = new List<WeakReference<InputActionMap>>();
        static readonly List<InputAction> releaseAtEndOfFrame = new List<InputAction>();
        static readonly List<InputAction> triggered = new List<InputAction>();
        static readonly List<(InputAction action, InputDevice device)> held = new List<(InputAction, InputDevice)>();
        static readonly List<RebindingOperation> rebindings = new List<RebindingOperation>();

        public static bool Trigger(string actionNameOrPath)
        {
            var actions = FindActions(actionNameOrPath, true);
            foreach (var action in actions)
            {
                action.Press(null);
                if (!releaseAtEndOfFrame.Contains(action))
                    releaseAtEndOfFrame.Add(action);
            }
            HookFrames();
            return actions.Count > 0;
        }

        public static bool PressPath(string controlPath)
        {
            if (!Normalize(controlPath, out var path, out var device, out var control))
                return false;
            if (device == null || !device.enabled || control == null)
                return false;
            var used = false;
            foreach (var rebinding in rebindings.ToArray())
                used |= rebinding.Offer(path, control);
            foreach (var map in LiveMaps())
                foreach (var action in map.actionArray)
                {
                    if (!action.enabled || action.inProgress)
                        continue;
                    var bindings = action.bindings;
                    if (!bindings.Any(b => !b.isComposite && map.IsActive(b) && PathMatches(b.effectivePath, path)))
                        continue;
                    action.Press(control);
                    if (!releaseAtEndOfFrame.Contains(action))
                        releaseAtEndOfFrame.Add(action);
                    used = true;
                }
            HookFrames();
            return used;
        }

        // "<keyboard>/K", "/Keyboard/k", "Keyboard/k" or "k" -> "<Keyboard>/k".
        static bool Normalize(string input, out string path, out InputDevice device, out InputControl control)
        {
            path = null;
            device = null;
            control = null;
            if (string.IsNullOrWhiteSpace(input))
                return false;
            input = input.Trim();
            if (!input.Contains('/') && !input.Contains('<'))
                input = "<Keyboard>/" + input;
            if (!InputControlPath.TrySplit(input, out var deviceName, out var controlName) || controlName.Length == 0)
                return false;
            device = InputSystem.GetDevice(deviceName);
            control = device?.TryGetChildControl(controlName);
            path = $"<{device?.name ?? deviceName}>/{control?.name ?? controlName}";
            return true;
        }

        // Whether a binding's path takes in the pressed control: the same control, or a synthetic key that covers
        // it (anyKey, shift, ctrl, alt).
        internal static bool PathMatches(string bindingPath, string pressedPath)
        {
            if (!InputControlPath.TrySplit(bindingPath, out var bindingDevice, out var bindingControl)
                || !InputControlPath.TrySplit(pressedPath, out var pressedDevice, out var pressedControl))
                return false;
            // Unlike the Input System, where a layout also matches devices built on it and a
            // {usage} names a role, the device part here must equal the pressed device's name or
            // be "*".
            if (bindingDevice != "*" && !string.Equals(bindingDevice, pressedDevice, StringComparison.OrdinalIgnoreCase))
                return false;
            var device = InputSystem.GetDevice(pressedDevice);
            var wanted = device?.TryGetChildControl(bindingControl)?.name ?? bindingControl;
            var pressed = device?.TryGetChildControl(pressedControl)?.name ?? pressedControl;
            if (string.Equals(wanted, pressed, StringComparison.OrdinalIgnoreCase))
                return true;
            if (!(device is Keyboard))
                return false;
            switch (wanted)
            {
                case "anyKey": return true;
                case "shift": return pressed == "leftShift" || pressed == "rightShift";
                case "ctrl": return pressed == "leftCtrl" || pressed == "rightCtrl";
                case "alt": return pressed == "leftAlt" || pressed == "rightAlt";
                default: return false;
            }
        }

        static List<InputAction> FindActions(string actionNameOrPath, bool enabledOnly)
        {
            var result = new List<InputAction>();
            if (string.IsNullOrWhiteSpace(actionNameOrPath))
                return result;
            var key = actionNameOrPath.Trim();
            var all = LiveMaps().SelectMany(m => m.actionArray.Select(a => (map: m, action: a)))
                .Where(x => !enabledOnly || x.action.enabled).ToList();
            foreach (Func<string, string> form in new Func<string, string>[] { s => s.ToLowerInvariant(), Squeeze })
            {
                var wanted = form(key);
                result = all.Where(x => form(x.action.name ?? "") == wanted || form($"{x.map.name}/{x.action.name}") == wanted)
                    .Select(x => x.action).Distinct().ToList();
                if (result.Count > 0)
                    break;
            }
            return result;
        }

        static string Squeeze(string text) => new string(text.Where(char.IsLetterOrDigit).Select(char.ToLowerInvariant).ToArray());

        internal static void Register(InputActionMap map)
        {
            maps.RemoveAll(w => !w.TryGetTarget(out _));
            maps.Add(new WeakReference<InputActionMap>(map));
        }

        static IEnumerable<InputActionMap> LiveMaps()
        {
            foreach (var reference in maps.ToArray())
                if (reference.TryGetTarget(out var map) && (ReferenceEquals(map.asset, null) || map.asset))
                    yield return map;
        }

        internal static void NoteTriggered(InputAction action)
        {
            triggered.Add(action);
            HookFrames();
        }

        internal static void ReleaseDevice(InputDevice device)
        {
            foreach (var action in releaseAtEndOfFrame.Concat(held.Select(h => h.action)).Distinct().ToArray())
                if (action.control?.device == device || action.control == null)
                    action.Release();
            held.RemoveAll(h => !h.action.inProgress);
            releaseAtEndOfFrame.RemoveAll(a => !a.inProgress);
        }

        internal static void AddRebinding(RebindingOperation operation)
        {
            if (!rebindings.Contains(operation))
                rebindings.Add(operation);
            HookFrames();
        }

        internal static void RemoveRebinding(RebindingOperation operation) => rebindings.Remove(operation);

        // Idempotent: the frame loop forgets its handlers on FrameLoop.Reset.
        static void HookFrames()
        {
            FrameLoop.EndOfFrame -= OnEndOfFrame;
            FrameLoop.EndOfFrame += OnEndOfFrame;
            FrameLoop.Updating -= OnUpdating;
            FrameLoop.Updating += OnUpdating;
        }

        static void OnUpdating()
        {
            foreach (var rebinding in rebindings.ToArray())
                rebinding.Tick();
        }

        static void OnEndOfFrame()
        {
            var releasing = releaseAtEndOfFrame.ToArray();
            releaseAtEndOfFrame.Clear();
            foreach (var action in releasing)
                if (!held.Any(h => h.action == action))
                    action.Release();
            var done = triggered.ToArray();
            triggered.Clear();
            foreach (var action in done)
                action.triggeredThisFrame = false;
        }
    }
}
