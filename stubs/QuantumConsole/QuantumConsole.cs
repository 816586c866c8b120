// Stand-in for Quantum Console's QFSW.QC.QuantumConsole: the console component (nothing is drawn).
using System;
using UnityEngine;

namespace QFSW.QC
{
    public class QuantumConsole : MonoBehaviour
    {
        public event Action OnActivate;
        public event Action OnDeactivate;

        public bool IsActive { get; private set; }

        /// <summary>
        /// shouldFocus is ignored; Quantum Console focuses its input field when it is true.
        /// </summary>
        public void Activate(bool shouldFocus = true)
        {
            if (IsActive)
                return;
            IsActive = true;
            OnActivate?.Invoke();
        }

        public void Deactivate()
        {
            if (!IsActive)
                return;
            IsActive = false;
            OnDeactivate?.Invoke();
        }

        public void Toggle()
        {
            if (IsActive)
                Deactivate();
            else
                Activate();
        }
    }
}
