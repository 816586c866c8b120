/*
 * A Selectable that keeps its own callback lists for the left, right and middle mouse buttons and
 * for pointer enter and exit, and runs them when Unity's event system calls its handlers. Clicks
 * are dropped while the button is inactive or not interactable. Enter and exit callbacks have no
 * such check and run after the base Selectable has handled the event. Listeners can only be added.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania
{
    /// <summary>
    /// A button that tells apart left, right and middle clicks and reports the pointer entering and leaving it.
    /// </summary>
    public class MultiButton : Selectable, IPointerClickHandler
    {
        private readonly List<Action> clickCallbacks = new List<Action>();
        private readonly List<Action> rightClickCallbacks = new List<Action>();
        private readonly List<Action> middleClickCallbacks = new List<Action>();
        private readonly List<Action> pointerEnterCallbacks = new List<Action>();
        private readonly List<Action> pointerExitCallbacks = new List<Action>();

        /// <summary>
        /// Counts of registered click handlers, so callers can tell whether a given button has any
        /// listeners.
        /// </summary>
        public int ClickCallbacks => clickCallbacks.Count;
        public int RightClickCallbacks => rightClickCallbacks.Count;
        public int MiddleClickCallbacks => middleClickCallbacks.Count;

        public void AddListener(Action callback) => clickCallbacks.Add(callback);
        public void AddRightListener(Action callback) => rightClickCallbacks.Add(callback);
        public void AddMiddleListener(Action callback) => middleClickCallbacks.Add(callback);
        public void AddPointerEnterListener(Action callback) => pointerEnterCallbacks.Add(callback);
        public void AddPointerExitListener(Action callback) => pointerExitCallbacks.Add(callback);

        public void OnPointerClick(PointerEventData eventData)
        {
            // A disabled object or a non-interactable button drops the click without calling any
            // listener.
            if (!IsActive() || !IsInteractable())
                return;

            switch (eventData.button)
            {
                case PointerEventData.InputButton.Left:
                    Invoke(clickCallbacks);
                    break;
                case PointerEventData.InputButton.Right:
                    Invoke(rightClickCallbacks);
                    break;
                case PointerEventData.InputButton.Middle:
                    Invoke(middleClickCallbacks);
                    break;
            }
        }

        /// <summary>
        /// The base call comes first, so the Selectable's own state is updated before the listeners
        /// run.
        /// </summary>
        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            Invoke(pointerEnterCallbacks);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            Invoke(pointerExitCallbacks);
        }

        private static void Invoke(List<Action> callbacks)
        {
            // Loops over a copy, so a callback that adds listeners to the same list does not break
            // the loop; a listener added this way first runs on the next event.
            foreach (var callback in callbacks.ToArray())
                callback();
        }
    }
}
