// Stand-in for the Input System's InputActionAsset: maps, actions, bindings and control schemes read from its JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        InputActionMap[] maps = Array.Empty<InputActionMap>();
        InputControlScheme[] schemes = Array.Empty<InputControlScheme>();

        public ReadOnlyArray<InputControlScheme> controlSchemes => new ReadOnlyArray<InputControlScheme>(schemes);
        public IEnumerable<InputBinding> bindings => maps.SelectMany(m => m.bindings);
        public InputBinding? bindingMask { get; set; }
        /// <summary>
        /// Not nullable here, unlike the Input System's, where null means any device.
        /// </summary>
        public ReadOnlyArray<InputDevice> devices { get; set; }

        public static InputActionAsset FromJson(string json)
        {
            if (json == null)
                throw new ArgumentNullException(nameof(json));
            var asset = CreateInstance<InputActionAsset>();
            asset.LoadFromJson(json);
            return asset;
        }

        public void LoadFromJson(string json)
        {
            var root = JObject.Parse(json);
            name = (string)root["name"] ?? "";
            maps = (root["maps"] as JArray ?? new JArray()).OfType<JObject>().Select(ReadMap).ToArray();
            schemes = (root["controlSchemes"] as JArray ?? new JArray()).OfType<JObject>().Select(ReadScheme).ToArray();
        }

        InputActionMap ReadMap(JObject json)
        {
            var map = new InputActionMap((string)json["name"]) { asset = this };
            if (Guid.TryParse((string)json["id"], out var mapId))
                map.id = mapId;
            var actions = (json["actions"] as JArray ?? new JArray()).OfType<JObject>().Select(a =>
            {
                // Unlike the Input System, the action's initialStateCheck flag in the JSON is not
                // read.
                var action = new InputAction
                {
                    name = (string)a["name"],
                    type = Enum.TryParse<InputActionType>((string)a["type"], true, out var type) ? type : InputActionType.Value,
                    expectedControlType = Text(a["expectedControlType"]),
                    processors = Text(a["processors"]),
                    interactions = Text(a["interactions"])
                };
                if (Guid.TryParse((string)a["id"], out var actionId))
                    action.id = actionId;
                return action;
            }).ToList();
            var bindingList = (json["bindings"] as JArray ?? new JArray()).OfType<JObject>().Select(b =>
            {
                var binding = new InputBinding
                {
                    name = Text(b["name"]),
                    path = (string)b["path"],
                    interactions = Text(b["interactions"]),
                    processors = Text(b["processors"]),
                    groups = Text(b["groups"]),
                    action = Text(b["action"]),
                    isComposite = (bool?)b["isComposite"] ?? false,
                    isPartOfComposite = (bool?)b["isPartOfComposite"] ?? false
                };
                if (Guid.TryParse((string)b["id"], out var bindingId))
                    binding.id = bindingId;
                return binding;
            }).ToList();
            map.Build(actions, bindingList);
            return map;
        }

        static InputControlScheme ReadScheme(JObject json)
        {
            var devices = (json["devices"] as JArray ?? new JArray()).OfType<JObject>().Select(d => new InputControlScheme.DeviceRequirement
            {
                controlPath = (string)d["devicePath"],
                isOptional = (bool?)d["isOptional"] ?? false,
                isOR = (bool?)d["isOR"] ?? false
            }).ToArray();
            return new InputControlScheme((string)json["name"], devices, (string)json["bindingGroup"]);
        }

        static string Text(JToken token)
        {
            var text = (string)token;
            return string.IsNullOrEmpty(text) ? null : text;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            if (nameOrId == null)
                throw new ArgumentNullException(nameof(nameOrId));
            var key = nameOrId.Trim();
            var found = maps.FirstOrDefault(m => string.Equals(m.name, key, StringComparison.OrdinalIgnoreCase))
                        ?? (Guid.TryParse(key.Trim('{', '}'), out var guid) ? maps.FirstOrDefault(m => m.id == guid) : null);
            if (found == null && throwIfNotFound)
                throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{this}'", nameof(nameOrId));
            return found;
        }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            if (actionNameOrId == null)
                throw new ArgumentNullException(nameof(actionNameOrId));
            InputAction found = null;
            var slash = actionNameOrId.IndexOf('/');
            if (slash >= 0)
                found = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            if (found == null)
                found = maps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
            if (found == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in '{this}'", nameof(actionNameOrId));
            return found;
        }

        public int FindBinding(InputBinding mask, out InputAction action)
        {
            foreach (var map in maps)
            {
                var index = map.FindBinding(mask, out action);
                if (index >= 0)
                    return index;
            }
            action = null;
            return -1;
        }

        public bool Contains(InputAction action) => action?.actionMap != null && action.actionMap.asset == this;

        public void Enable()
        {
            foreach (var map in maps)
                map.Enable();
        }

        public void Disable()
        {
            foreach (var map in maps)
                map.Disable();
        }

        public IEnumerator<InputAction> GetEnumerator() => maps.SelectMany(m => m.actions).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
