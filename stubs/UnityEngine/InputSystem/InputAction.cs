// Stand-in for the Input System's InputAction: enabling, phase, started/performed/canceled and the button value.
using System;
using System.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }

    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    [Serializable]
    public sealed class InputAction
    {
        internal InputActionMap map;
        internal int bindingStart;
        internal int bindingCount;
        internal bool isEnabled;
        internal float value;
        internal InputControl control;
        internal bool triggeredThisFrame;
        internal double startTime;
        Guid actionId;

        public InputAction()
        {
        }

        public string name { get; internal set; }
        public InputActionType type { get; internal set; }
        public string expectedControlType { get; internal set; }
        public string interactions { get; internal set; }
        public string processors { get; internal set; }

        public Guid id
        {
            get
            {
                if (actionId == Guid.Empty)
                    actionId = Guid.NewGuid();
                return actionId;
            }
            internal set => actionId = value;
        }

        public InputActionMap actionMap => map == null || map.isStandalone ? null : map;

        public ReadOnlyArray<InputBinding> bindings
            => map == null ? default : new ReadOnlyArray<InputBinding>(map.bindingArray, bindingStart, bindingCount);

        public bool enabled => isEnabled;
        public InputActionPhase phase { get; internal set; } = InputActionPhase.Disabled;
        public bool triggered => triggeredThisFrame;
        public bool inProgress => phase == InputActionPhase.Started || phase == InputActionPhase.Performed;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (isEnabled)
                return;
            if (map == null)
                new InputActionMap().AddStandalone(this);
            isEnabled = true;
            phase = InputActionPhase.Waiting;
        }

        public void Disable()
        {
            if (!isEnabled)
                return;
            if (inProgress)
                Release();
            isEnabled = false;
            triggeredThisFrame = false;
            phase = InputActionPhase.Disabled;
        }

        public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(value);

        internal static TValue Convert<TValue>(float raw) where TValue : struct
        {
            object result;
            // Reading Vector2 or Vector3 here gives the button value in x with zeros elsewhere,
            // unlike the Input System, which throws InvalidOperationException when the requested
            // type does not match the control's float value type.
            if (typeof(TValue) == typeof(float)) result = raw;
            else if (typeof(TValue) == typeof(double)) result = (double)raw;
            else if (typeof(TValue) == typeof(int)) result = (int)raw;
            else if (typeof(TValue) == typeof(Vector2)) result = new Vector2(raw, 0f);
            else if (typeof(TValue) == typeof(Vector3)) result = new Vector3(raw, 0f, 0f);
            else throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from a button control");
            return (TValue)result;
        }

        // Press: started, then performed (a button's default interaction); the value is 1 until the release.
        internal void Press(InputControl by)
        {
            if (!isEnabled || inProgress)
                return;
            control = by;
            value = 1f;
            startTime = Time.realtimeSinceStartup;
            phase = InputActionPhase.Started;
            Fire(started, InputActionPhase.Started);
            if (!isEnabled)
                return;
            phase = InputActionPhase.Performed;
            triggeredThisFrame = true;
            InputSimulation.NoteTriggered(this);
            Fire(performed, InputActionPhase.Performed);
        }

        internal void Release()
        {
            if (!inProgress)
                return;
            value = 0f;
            phase = InputActionPhase.Canceled;
            Fire(canceled, InputActionPhase.Canceled);
            if (phase == InputActionPhase.Canceled)
                phase = isEnabled ? InputActionPhase.Waiting : InputActionPhase.Disabled;
        }

        void Fire(Action<CallbackContext> callbacks, InputActionPhase at)
        {
            if (callbacks == null)
                return;
            var context = new CallbackContext(this, at, control, startTime, Time.realtimeSinceStartup);
            foreach (Action<CallbackContext> callback in callbacks.GetInvocationList())
            {
                try { callback(context); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public override string ToString()
        {
            var text = actionMap != null ? $"{actionMap.name}/{name}" : name ?? "<Unnamed>";
            var paths = bindings.Where(b => !b.isComposite).Select(b => b.effectivePath).ToArray();
            return paths.Length == 0 ? text : $"{text}[{string.Join(",", paths)}]";
        }

        public struct CallbackContext
        {
            internal CallbackContext(InputAction action, InputActionPhase phase, InputControl control,
                double startTime, double time)
            {
                this.action = action;
                this.phase = phase;
                this.control = control;
                this.startTime = startTime;
                this.time = time;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public InputControl control { get; }
            public double startTime { get; }
            public double time { get; }

            public override string ToString() => $"{{ action={action} phase={phase} time={time} control={control} }}";
        }
    }
}
