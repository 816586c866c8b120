// Stand-in for the Input System's devices and controls: the host's keyboard and mouse, InputSystem, InputControlPath.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        internal InputControl(string name, string displayName, InputDevice device, InputControl parent)
        {
            this.name = name;
            this.displayName = displayName;
            this.device = device ?? this as InputDevice;
            this.parent = parent;
        }

        public string name { get; }
        public string displayName { get; }
        public InputDevice device { get; }
        public InputControl parent { get; }
        public string path => parent == null ? "/" + name : parent.path + "/" + name;

        public virtual InputControl TryGetChildControl(string path) => null;

        public override string ToString() => path;
    }

    public class InputDevice : InputControl
    {
        readonly Dictionary<string, InputControl> controls = new Dictionary<string, InputControl>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal InputDevice(string name, IEnumerable<string> controlNames, params (string alias, string control)[] controlAliases)
            : base(name, name, null, null)
        {
            foreach (var control in controlNames)
                controls[control] = new InputControl(control, InputControlPath.DisplayName(control), this, this);
            foreach (var (alias, control) in controlAliases)
                aliases[alias] = control;
        }

        public bool enabled { get; internal set; } = true;

        public override InputControl TryGetChildControl(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            path = path.Trim('/');
            if (aliases.TryGetValue(path, out var target))
                path = target;
            return controls.TryGetValue(path, out var control) ? control : null;
        }
    }

    public class Keyboard : InputDevice
    {
        const string keys =
            "space enter tab backquote quote semicolon comma period slash backslash leftBracket rightBracket minus equals "
            + "leftShift rightShift leftAlt rightAlt leftCtrl rightCtrl leftMeta rightMeta contextMenu escape leftArrow "
            + "rightArrow upArrow downArrow backspace pageDown pageUp home end insert delete capsLock numLock printScreen "
            + "scrollLock pause numpadEnter numpadDivide numpadMultiply numpadPlus numpadMinus numpadPeriod numpadEquals "
            + "oem1 oem2 oem3 oem4 oem5 anyKey shift ctrl alt";

        internal Keyboard()
            : base("Keyboard", KeyNames(), ("anyShift", "shift"), ("anyCtrl", "ctrl"), ("anyAlt", "alt"),
                ("leftWindows", "leftMeta"), ("rightWindows", "rightMeta"), ("leftCommand", "leftMeta"), ("rightCommand", "rightMeta"))
        {
        }

        static IEnumerable<string> KeyNames()
            => keys.Split(' ')
                .Concat(Enumerable.Range('a', 26).Select(c => ((char)c).ToString()))
                .Concat(Enumerable.Range(0, 10).Select(i => i.ToString()))
                .Concat(Enumerable.Range(0, 10).Select(i => "numpad" + i))
                .Concat(Enumerable.Range(1, 24).Select(i => "f" + i));

        /// <summary>
        /// This is always this one instance and never null, whereas Unity's Keyboard.current is
        /// null with no keyboard connected and changes to the last keyboard used.
        /// </summary>
        public static Keyboard current { get; } = new Keyboard();
    }

    public class Mouse : InputDevice
    {
        internal Mouse()
            : base("Mouse", "position delta scroll leftButton rightButton middleButton forwardButton backButton press".Split(' '))
        {
        }

        public static Mouse current { get; } = new Mouse();
    }

    public class Gamepad : InputDevice
    {
        internal Gamepad() : base("Gamepad", Array.Empty<string>())
        {
        }

        // No gamepad is connected to the host.
        public static ReadOnlyArray<Gamepad> all => new ReadOnlyArray<Gamepad>(Array.Empty<Gamepad>());
    }

    public static class InputSystem
    {
        static readonly InputDevice[] all = { Keyboard.current, Mouse.current };

        public static ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(all);

        public static InputDevice GetDevice(string nameOrLayout)
            => all.FirstOrDefault(d => string.Equals(d.name, nameOrLayout.Trim('<', '>', '/'), StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Only one device name plus one control name or alias resolves here, whereas Unity's path
        /// matching also handles wildcards, usages and deeper control paths.
        /// </summary>
        public static InputControl FindControl(string path)
        {
            if (!InputControlPath.TrySplit(path, out var deviceName, out var controlPath))
                return null;
            var device = GetDevice(deviceName);
            return controlPath == "" ? device : device?.TryGetChildControl(controlPath);
        }

        /// <summary>
        /// The keepSendingEvents flag is ignored, whereas Unity keeps a device's events flowing
        /// when it is set.
        /// </summary>
        public static void DisableDevice(InputDevice device, bool keepSendingEvents = false)
        {
            if (device == null)
                return;
            device.enabled = false;
            InputSimulation.ReleaseDevice(device);
        }

        /// <summary>
        /// The alsoResetDontResetControls flag is ignored, and the device is only released, whereas
        /// Unity resets its control states to their defaults.
        /// </summary>
        public static void ResetDevice(InputDevice device, bool alsoResetDontResetControls = false)
        {
            if (device != null)
                InputSimulation.ReleaseDevice(device);
        }
    }

    public static class InputControlPath
    {
        [Flags]
        public enum HumanReadableStringOptions
        {
            None = 0,
            OmitDevice = 1 << 1,
            UseShortNames = 1 << 2
        }

        static readonly Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["backquote"] = "`", ["quote"] = "'", ["semicolon"] = ";", ["comma"] = ",", ["period"] = ".", ["slash"] = "/",
            ["backslash"] = "\\", ["leftBracket"] = "[", ["rightBracket"] = "]", ["minus"] = "-", ["equals"] = "=",
            ["leftCtrl"] = "Left Control", ["rightCtrl"] = "Right Control", ["ctrl"] = "Control", ["anyCtrl"] = "Control",
            ["shift"] = "Shift", ["anyShift"] = "Shift", ["alt"] = "Alt", ["anyAlt"] = "Alt",
            ["leftMeta"] = "Left System", ["rightMeta"] = "Right System", ["pause"] = "Pause/Break",
            ["numpadDivide"] = "Numpad /", ["numpadMultiply"] = "Numpad *", ["numpadPlus"] = "Numpad +",
            ["numpadMinus"] = "Numpad -", ["numpadPeriod"] = "Numpad .", ["numpadEquals"] = "Numpad =",
            ["forwardButton"] = "Forward", ["backButton"] = "Back", ["dpad"] = "D-Pad"
        };

        // "<Keyboard>/w" or "/Keyboard/w" -> ("Keyboard", "w").
        internal static bool TrySplit(string path, out string device, out string control)
        {
            device = control = null;
            if (string.IsNullOrWhiteSpace(path))
                return false;
            path = path.Trim();
            if (path.StartsWith("<"))
            {
                var close = path.IndexOf('>');
                if (close < 0)
                    return false;
                device = path.Substring(1, close - 1);
                control = path.Substring(close + 1).Trim('/');
                return true;
            }
            var parts = path.Trim('/').Split(new[] { '/' }, 2);
            device = parts[0];
            control = parts.Length > 1 ? parts[1] : "";
            return device.Length > 0;
        }

        internal static string DisplayName(string control)
        {
            if (names.TryGetValue(control, out var known))
                return known;
            if (control.Length == 1)
                return control.ToUpperInvariant();
            if (control.Length <= 3 && (control[0] == 'f' || control[0] == 'F') && control.Skip(1).All(char.IsDigit))
                return control.ToUpperInvariant();
            var text = new StringBuilder();
            for (var i = 0; i < control.Length; i++)
            {
                var c = control[i];
                var boundary = i > 0 && (char.IsUpper(c) || char.IsDigit(c) && !char.IsDigit(control[i - 1]));
                if (boundary)
                    text.Append(' ');
                text.Append(i == 0 || boundary ? char.ToUpperInvariant(c) : c);
            }
            return text.ToString();
        }

        /// <summary>
        /// UseShortNames is ignored here, whereas Unity then uses the controls' short display
        /// names.
        /// </summary>
        public static string ToHumanReadableString(string path, HumanReadableStringOptions options = HumanReadableStringOptions.None,
            InputControl control = null)
        {
            if (string.IsNullOrEmpty(path) || !TrySplit(path, out var device, out var controlPath))
                return path ?? "";
            var found = control ?? InputSystem.FindControl(path);
            var text = found != null && found != found.device
                ? found.displayName
                : string.Join("/", controlPath.Split('/').Where(p => p.Length > 0).Select(DisplayName));
            if ((options & HumanReadableStringOptions.OmitDevice) != 0 || device == "*")
                return text;
            return text.Length == 0 ? device : $"{text} [{device}]";
        }
    }
}
