// Stand-in for the Input System's InputBinding: a control path bound to an action, with its override and groups.
using System;
using System.Linq;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public struct InputBinding : IEquatable<InputBinding>
    {
        public const char Separator = ';';

        [Flags]
        public enum DisplayStringOptions
        {
            DontUseShortDisplayNames = 1 << 0,
            DontOmitDevice = 1 << 1,
            DontIncludeInteractions = 1 << 2,
            IgnoreBindingOverrides = 1 << 3
        }

        string m_Id;

        public string name { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string interactions { get; set; }
        public string overrideInteractions { get; set; }
        public string processors { get; set; }
        public string overrideProcessors { get; set; }
        public string groups { get; set; }
        public string action { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }

        public Guid id
        {
            get => string.IsNullOrEmpty(m_Id) ? default : new Guid(m_Id);
            set => m_Id = value.ToString();
        }

        public string effectivePath => overridePath ?? path;
        public string effectiveInteractions => overrideInteractions ?? interactions;
        public string effectiveProcessors => overrideProcessors ?? processors;
        public bool hasOverrides => overridePath != null || overrideInteractions != null || overrideProcessors != null;

        // What a mask requires: each of its set fields must match the binding (paths against the path or the
        // effective path, groups by any shared group).
        public bool Matches(InputBinding binding)
        {
            if (name != null && !string.Equals(name, binding.name, StringComparison.OrdinalIgnoreCase))
                return false;
            if (path != null && !string.Equals(path, binding.path, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(path, binding.effectivePath, StringComparison.OrdinalIgnoreCase))
                return false;
            if (action != null && !ActionMatches(action, binding.action))
                return false;
            if (groups != null)
            {
                var wanted = Split(groups);
                if (wanted.Length > 0 && !Split(binding.groups).Any(g => wanted.Contains(g, StringComparer.OrdinalIgnoreCase)))
                    return false;
            }
            if (!string.IsNullOrEmpty(m_Id) && binding.id != id)
                return false;
            return true;
        }

        static bool ActionMatches(string wanted, string actual)
        {
            if (actual == null)
                return false;
            if (string.Equals(wanted, actual, StringComparison.OrdinalIgnoreCase))
                return true;
            var slash = wanted.LastIndexOf('/');
            return slash >= 0 && string.Equals(wanted.Substring(slash + 1), actual, StringComparison.OrdinalIgnoreCase);
        }

        static string[] Split(string groups)
            => string.IsNullOrEmpty(groups) ? Array.Empty<string>() : groups.Split(Separator, StringSplitOptions.RemoveEmptyEntries);

        public string ToDisplayString(DisplayStringOptions options = default, InputControl control = null)
        {
            // Only IgnoreBindingOverrides is read in this stub; DontOmitDevice,
            // DontUseShortDisplayNames and DontIncludeInteractions are ignored and the device is
            // always omitted, whereas the Input System keeps the device name when DontOmitDevice
            // is set.
            var shown = (options & DisplayStringOptions.IgnoreBindingOverrides) != 0 ? path : effectivePath;
            if (isComposite && string.IsNullOrEmpty(shown))
                return name ?? "";
            return InputControlPath.ToHumanReadableString(shown, InputControlPath.HumanReadableStringOptions.OmitDevice, control);
        }

        public bool Equals(InputBinding other)
            => string.Equals(effectivePath, other.effectivePath, StringComparison.OrdinalIgnoreCase)
               && string.Equals(effectiveInteractions, other.effectiveInteractions, StringComparison.OrdinalIgnoreCase)
               && string.Equals(effectiveProcessors, other.effectiveProcessors, StringComparison.OrdinalIgnoreCase)
               && string.Equals(groups, other.groups, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => obj is InputBinding other && Equals(other);

        public override int GetHashCode() => (effectivePath?.ToLowerInvariant(), groups?.ToLowerInvariant()).GetHashCode();

        public override string ToString()
        {
            var text = action != null ? action + ":" : "";
            text += isComposite ? name : effectivePath;
            return string.IsNullOrEmpty(groups) ? text : $"{text}[{groups}]";
        }
    }
}
