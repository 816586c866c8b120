/*
 * Reports a fixed integer amount through a callback, once on a short click and repeatedly while
 * the pointer is held. Pointer-down records an unscaled timestamp. Once the press has lasted
 * longer than timeToHold, Update fires the callback at up to holdSpeed times per second.
 * Pointer-up fires it once only if that threshold was not passed. SetUp must run before any press,
 * since Execute calls the callback directly.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD
{
    public class AmountButton : MB, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private int amount = 1;
        [Range(1, 60)]
        [SerializeField]
        private float holdSpeed = 10;
        [SerializeField]
        private float timeToHold = 1;

        private Action<int> callback;
        private float lastPointerDown;
        private float lastExecutionTime;
        
        public void SetUp(Action<int> callback) { this.callback = callback; }

        public void OnPointerDown(PointerEventData eventData) { lastPointerDown = Time.unscaledTime; }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!IsHolding())
                Execute();

            // Zero is the not-pressed value that IsHolding checks, so resetting it here stops
            // Update's repeats.
            lastPointerDown = 0;

            PlayRegularClickSound();
        }

        private void Execute()
        {
            callback(amount);
            lastExecutionTime = Time.unscaledTime;
        }

        private void Update()
        {
            if (!IsHolding()) return;
            
            // Example: holdSpeed 10 allows at most one call per 0.1 s of unscaled time.
            if (Time.unscaledTime > lastExecutionTime + 1f / holdSpeed)
                Execute();
        }
        
        private bool IsHolding()
        {
            if (Mathf.Approximately(lastPointerDown, 0)) return false;
            
            return Time.unscaledTime > lastPointerDown + timeToHold;
        }

        private void OnEnable()
        {
            lastPointerDown = 0;
            lastExecutionTime = 0;
        }
    }
}
