// Stand-in for the Input System's InputActionMap: a named set of actions, each one's bindings kept together.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public sealed class InputActionMap : IInputActionCollection2, IDisposable
    {
        internal InputAction[] actionArray = Array.Empty<InputAction>();
        internal InputBinding[] bindingArray = Array.Empty<InputBinding>();
        internal bool isStandalone;
        Guid mapId;
        ReadOnlyArray<InputDevice> mapDevices;

        public InputActionMap() : this(null)
        {
        }

        public InputActionMap(string name)
        {
            this.name = name;
            // Registering with InputSimulation happens only in this stub; the Input System's own
            // constructor just stores the name.
            InputSimulation.Register(this);
        }

        public string name { get; internal set; }
        public InputActionAsset asset { get; internal set; }

        public Guid id
        {
            get
            {
                if (mapId == Guid.Empty)
                    mapId = Guid.NewGuid();
                return mapId;
            }
            internal set => mapId = value;
        }

        public ReadOnlyArray<InputAction> actions => new ReadOnlyArray<InputAction>(actionArray);
        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(bindingArray);
        IEnumerable<InputBinding> IInputActionCollection2.bindings => bindings;
        public InputBinding? bindingMask { get; set; }

        public ReadOnlyArray<InputDevice> devices
        {
            get => mapDevices.Count == 0 && asset != null ? asset.devices : mapDevices;
            set => mapDevices = value;
        }

        public ReadOnlyArray<InputControlScheme> controlSchemes => asset != null ? asset.controlSchemes : default;

        // Lays out the actions and their bindings: each action's bindings in one run, in their given order.
        internal void Build(IList<InputAction> actionList, IList<InputBinding> bindingList)
        {
            actionArray = actionList.ToArray();
            var ordered = new List<InputBinding>();
            var used = new bool[bindingList.Count];
            foreach (var action in actionArray)
            {
                action.map = this;
                action.bindingStart = ordered.Count;
                for (var i = 0; i < bindingList.Count; i++)
                {
                    if (used[i] || !RefersTo(bindingList[i].action, action))
                        continue;
                    used[i] = true;
                    ordered.Add(bindingList[i]);
                }
                action.bindingCount = ordered.Count - action.bindingStart;
            }
            for (var i = 0; i < bindingList.Count; i++)
                if (!used[i])
                    ordered.Add(bindingList[i]);
            bindingArray = ordered.ToArray();
        }

        bool RefersTo(string reference, InputAction action)
        {
            if (string.IsNullOrEmpty(reference))
                return false;
            if (string.Equals(reference, action.name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(reference, $"{name}/{action.name}", StringComparison.OrdinalIgnoreCase))
                return true;
            return Guid.TryParse(reference, out var guid) && guid == action.id;
        }

        internal void AddStandalone(InputAction action, params InputBinding[] actionBindings)
        {
            isStandalone = true;
            name = action.name;
            Build(new[] { action }, actionBindings);
        }

        internal bool IsActive(InputBinding binding)
        {
            var mask = bindingMask ?? asset?.bindingMask;
            if (mask.HasValue && !binding.isComposite && !mask.Value.Matches(binding))
                return false;
            var deviceList = devices;
            if (deviceList.Count == 0)
                return true;
            InputControlPath.TrySplit(binding.effectivePath, out var device, out _);
            return deviceList.Any(d => string.Equals(d.name, device, StringComparison.OrdinalIgnoreCase));
        }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            if (actionNameOrId == null)
                throw new ArgumentNullException(nameof(actionNameOrId));
            var key = actionNameOrId.Trim();
            InputAction found;
            if (key.StartsWith("{") && Guid.TryParse(key.Trim('{', '}'), out var guid))
                found = actionArray.FirstOrDefault(a => a.id == guid);
            else
                found = actionArray.FirstOrDefault(a => string.Equals(a.name, key, StringComparison.OrdinalIgnoreCase))
                        ?? (Guid.TryParse(key, out guid) ? actionArray.FirstOrDefault(a => a.id == guid) : null);
            if (found == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in '{this}'", nameof(actionNameOrId));
            return found;
        }

        public int FindBinding(InputBinding mask, out InputAction action)
        {
            foreach (var candidate in actionArray)
            {
                var index = candidate.bindings.IndexOf(mask.Matches);
                if (index >= 0)
                {
                    action = candidate;
                    return index;
                }
            }
            action = null;
            return -1;
        }

        public bool Contains(InputAction action) => action != null && action.map == this;

        public void Enable()
        {
            foreach (var action in actionArray)
                action.Enable();
        }

        public void Disable()
        {
            foreach (var action in actionArray)
                action.Disable();
        }

        public IEnumerator<InputAction> GetEnumerator() => ((IEnumerable<InputAction>)actionArray).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() => Disable();

        public override string ToString() => asset != null ? $"{asset.name}:{name}" : name ?? "<Unnamed Action Map>";
    }
}
