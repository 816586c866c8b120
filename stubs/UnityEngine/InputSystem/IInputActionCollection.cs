// Stand-in for the Input System's IInputActionCollection and IInputActionCollection2, as InputConfig implements them.
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Unlike the Input System's interface: no bindingMask, and devices is not nullable.
    /// </summary>
    public interface IInputActionCollection : IEnumerable<InputAction>
    {
        ReadOnlyArray<InputDevice> devices { get; set; }
        ReadOnlyArray<InputControlScheme> controlSchemes { get; }
        bool Contains(InputAction action);
        void Enable();
        void Disable();
    }

    public interface IInputActionCollection2 : IInputActionCollection
    {
        IEnumerable<InputBinding> bindings { get; }
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
        int FindBinding(InputBinding mask, out InputAction action);
    }
}
