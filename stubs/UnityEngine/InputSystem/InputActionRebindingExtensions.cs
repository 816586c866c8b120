// Stand-in for the Input System's InputActionRebindingExtensions: binding overrides, their JSON, interactive rebinding.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        // OVERRIDES

        public static void ApplyBindingOverride(this InputAction action, string newPath, string group = null, string path = null)
            => action.ApplyBindingOverride(new InputBinding { overridePath = newPath, groups = group, path = path });

        public static void ApplyBindingOverride(this InputAction action, InputBinding bindingOverride)
        {
            var bindings = action.bindings;
            for (var i = 0; i < bindings.Count; i++)
                if (bindingOverride.Matches(bindings[i]))
                    action.ApplyBindingOverride(i, bindingOverride);
        }

        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
            => action.ApplyBindingOverride(bindingIndex, new InputBinding { overridePath = path });

        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, InputBinding bindingOverride)
            => Change(action, bindingIndex, b =>
            {
                b.overridePath = bindingOverride.overridePath;
                b.overrideInteractions = bindingOverride.overrideInteractions;
                b.overrideProcessors = bindingOverride.overrideProcessors;
                return b;
            });

        public static void RemoveBindingOverride(this InputAction action, int bindingIndex)
            => Change(action, bindingIndex, b =>
            {
                b.overridePath = b.overrideInteractions = b.overrideProcessors = null;
                return b;
            });

        public static void RemoveAllBindingOverrides(this InputAction action)
        {
            for (var i = 0; i < action.bindings.Count; i++)
                action.RemoveBindingOverride(i);
        }

        public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
        {
            foreach (var action in actions.ToArray())
                action.RemoveAllBindingOverrides();
        }

        static void Change(InputAction action, int bindingIndex, Func<InputBinding, InputBinding> change)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            if (bindingIndex < 0 || bindingIndex >= action.bindingCount)
                throw new ArgumentOutOfRangeException(nameof(bindingIndex), $"Binding index {bindingIndex} out of range for '{action}'");
            var array = action.map.bindingArray;
            var index = action.bindingStart + bindingIndex;
            var wasHeld = action.inProgress;
            array[index] = change(array[index]);
            if (wasHeld)
                action.Release();
        }

        // SAVE AND LOAD: {"bindings":[{"action":"Map/Action","id":"...","path":"...","interactions":"...","processors":"..."}]}

        public static string SaveBindingOverridesAsJson(this IInputActionCollection2 actions) => SaveOverrides(actions);

        static string SaveOverrides(IEnumerable<InputAction> actions)
        {
            var list = new JArray();
            foreach (var action in actions)
                foreach (var binding in action.bindings.Where(b => b.hasOverrides))
                {
                    var entry = new JObject
                    {
                        ["action"] = action.actionMap != null ? $"{action.actionMap.name}/{action.name}" : action.name,
                        ["id"] = binding.id.ToString()
                    };
                    if (binding.overridePath != null) entry["path"] = binding.overridePath;
                    if (binding.overrideInteractions != null) entry["interactions"] = binding.overrideInteractions;
                    if (binding.overrideProcessors != null) entry["processors"] = binding.overrideProcessors;
                    list.Add(entry);
                }
            return new JObject { ["bindings"] = list }.ToString(Newtonsoft.Json.Formatting.None);
        }

        public static void LoadBindingOverridesFromJson(this IInputActionCollection2 actions, string json, bool removeExisting = true)
        {
            if (removeExisting)
                actions.RemoveAllBindingOverrides();
            LoadOverrides(actions.ToArray(), json);
        }

        static void LoadOverrides(InputAction[] actions, string json)
        {
            if (string.IsNullOrEmpty(json))
                return;
            foreach (var entry in (JObject.Parse(json)["bindings"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var bindingOverride = new InputBinding
                {
                    overridePath = (string)entry["path"],
                    overrideInteractions = (string)entry["interactions"],
                    overrideProcessors = (string)entry["processors"]
                };
                Guid.TryParse((string)entry["id"], out var id);
                var actionName = (string)entry["action"];
                foreach (var action in actions)
                {
                    var bindings = action.bindings;
                    var index = id != Guid.Empty ? bindings.IndexOf(b => b.id == id) : -1;
                    if (index < 0 && id == Guid.Empty && actionName != null
                        && new InputBinding { action = actionName }.Matches(new InputBinding { action = action.name }))
                        index = 0;
                    if (index >= 0)
                        action.ApplyBindingOverride(index, bindingOverride);
                }
            }
        }

        // INTERACTIVE REBINDING

        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1)
        {
            var operation = new RebindingOperation()
                .WithAction(action)
                .OnMatchWaitForAnother(0.05f)
                .WithCancelingThrough("<Keyboard>/escape");
            if (bindingIndex >= 0)
                operation.WithTargetBinding(bindingIndex);
            return operation;
        }

        public sealed class RebindingOperation : IDisposable
        {
            readonly List<string> excluded = new List<string>();
            readonly List<InputControl> candidateList = new List<InputControl>();
            string cancelPath;
            float waitSeconds;
            int targetBinding = -1;
            string candidatePath;
            double matchTime;
            Action<RebindingOperation> onComplete;
            Action<RebindingOperation> onCancel;

            public InputAction action { get; private set; }
            public InputControl selectedControl { get; private set; }
            public bool started { get; private set; }
            public bool completed { get; private set; }
            public bool canceled { get; private set; }
            internal bool pending => started && !completed && !canceled;

            public RebindingOperation WithAction(InputAction action)
            {
                this.action = action;
                return this;
            }

            public RebindingOperation WithTargetBinding(int bindingIndex)
            {
                targetBinding = bindingIndex;
                return this;
            }

            public RebindingOperation WithControlsExcluding(string path)
            {
                if (!string.IsNullOrEmpty(path))
                    excluded.Add(path);
                return this;
            }

            public RebindingOperation WithCancelingThrough(string binding)
            {
                cancelPath = binding;
                return this;
            }

            public RebindingOperation OnMatchWaitForAnother(float seconds)
            {
                waitSeconds = seconds;
                return this;
            }

            public RebindingOperation OnComplete(Action<RebindingOperation> callback)
            {
                onComplete = callback;
                return this;
            }

            public RebindingOperation OnCancel(Action<RebindingOperation> callback)
            {
                onCancel = callback;
                return this;
            }

            public RebindingOperation Start()
            {
                if (started)
                    return this;
                if (action == null)
                    throw new InvalidOperationException("Must set action to rebind before starting rebind operation");
                if (action.enabled)
                    throw new InvalidOperationException($"Cannot rebind action '{action}' while it is enabled");
                started = true;
                completed = canceled = false;
                InputSimulation.AddRebinding(this);
                return this;
            }

            // A control pressed by the host: cancels, is ignored (excluded), or becomes the match.
            internal bool Offer(string devicePath, InputControl control)
            {
                if (!pending)
                    return false;
                if (cancelPath != null && InputSimulation.PathMatches(cancelPath, devicePath))
                {
                    Cancel();
                    return true;
                }
                if (excluded.Any(pattern => IsExcluded(pattern, devicePath)))
                    return false;
                // Once a candidate is held, every later control is swallowed until Tick completes
                // the match, so the first control pressed always wins here, unlike the Input
                // System, which keeps collecting candidates during the wait and picks the
                // best-scoring one.
                if (candidatePath != null)
                    return true;
                candidatePath = devicePath;
                candidateList.Add(control);
                matchTime = Time.realtimeSinceStartup;
                if (waitSeconds <= 0f)
                    Complete();
                return true;
            }

            static bool IsExcluded(string pattern, string devicePath)
            {
                InputControlPath.TrySplit(devicePath, out var device, out _);
                var bare = pattern.Trim('<', '>', '/');
                if (bare.IndexOf('/') < 0)
                    return string.Equals(bare, device, StringComparison.OrdinalIgnoreCase);
                return InputSimulation.PathMatches(pattern, devicePath);
            }

            internal void Tick()
            {
                if (pending && candidatePath != null && Time.realtimeSinceStartup - matchTime >= waitSeconds)
                    Complete();
            }

            void Complete()
            {
                selectedControl = candidateList.FirstOrDefault();
                if (targetBinding >= 0)
                    action.ApplyBindingOverride(targetBinding, candidatePath);
                else
                    action.ApplyBindingOverride(candidatePath);
                completed = true;
                InputSimulation.RemoveRebinding(this);
                Invoke(onComplete);
            }

            public void Cancel()
            {
                if (!pending)
                    return;
                canceled = true;
                InputSimulation.RemoveRebinding(this);
                Invoke(onCancel);
            }

            void Invoke(Action<RebindingOperation> callback)
            {
                try { callback?.Invoke(this); }
                catch (Exception e) { Debug.LogException(e); }
            }

            public void Dispose()
            {
                InputSimulation.RemoveRebinding(this);
                started = false;
            }
        }
    }
}
