// Stand-in for the Input System's InputControlScheme: a named binding group and the devices it requires.
using System;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public struct InputControlScheme : IEquatable<InputControlScheme>
    {
        /// <summary>
        /// The devices argument is ignored here and no device requirements are kept, unlike the
        /// Input System, which stores them on the scheme.
        /// </summary>
        public InputControlScheme(string name, ReadOnlyArray<DeviceRequirement> devices = default, string bindingGroup = null)
        {
            this.name = name;
            this.bindingGroup = string.IsNullOrEmpty(bindingGroup) ? name : bindingGroup;
        }

        public string name { get; }
        public string bindingGroup { get; }

        public bool Equals(InputControlScheme other) => string.Equals(name, other.name, StringComparison.OrdinalIgnoreCase);
        public override bool Equals(object obj) => obj is InputControlScheme other && Equals(other);
        public override int GetHashCode() => name?.ToLowerInvariant().GetHashCode() ?? 0;
        public override string ToString() => name;

        [Serializable]
        public struct DeviceRequirement
        {
            public string controlPath { get; set; }
            public bool isOptional { get; set; }
            public bool isOR { get; set; }
            public override string ToString() => controlPath + (isOptional ? " (Optional)" : "");
        }
    }
}
