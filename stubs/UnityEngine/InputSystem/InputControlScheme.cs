// Stand-in for the Input System's InputControlScheme: a named binding group and the devices it requires.
using System;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public struct InputControlScheme : IEquatable<InputControlScheme>
    {
        readonly DeviceRequirement[] requirements;

        public InputControlScheme(string name, ReadOnlyArray<DeviceRequirement> devices = default, string bindingGroup = null)
        {
            this.name = name;
            this.bindingGroup = string.IsNullOrEmpty(bindingGroup) ? name : bindingGroup;
            requirements = devices.ToArray();
        }

        public string name { get; }
        public string bindingGroup { get; }
        public ReadOnlyArray<DeviceRequirement> deviceRequirements => new ReadOnlyArray<DeviceRequirement>(requirements);

        public bool Equals(InputControlScheme other) => string.Equals(name, other.name, StringComparison.OrdinalIgnoreCase);
        public override bool Equals(object obj) => obj is InputControlScheme other && Equals(other);
        public override int GetHashCode() => name?.ToLowerInvariant().GetHashCode() ?? 0;
        public static bool operator ==(InputControlScheme left, InputControlScheme right) => left.Equals(right);
        public static bool operator !=(InputControlScheme left, InputControlScheme right) => !left.Equals(right);
        public override string ToString() => name;

        [Serializable]
        public struct DeviceRequirement
        {
            public string controlPath { get; set; }
            public bool isOptional { get; set; }
            public bool isOR { get; set; }
            public bool isAND { get => !isOR; set => isOR = !value; }
            public override string ToString() => controlPath + (isOptional ? " (Optional)" : "");
        }
    }
}
