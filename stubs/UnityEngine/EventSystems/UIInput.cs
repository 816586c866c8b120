// Stand-in addition that Unity lacks: the host's hooks into the UI, in place of Unity's input module.
// The console host calls them to act like a mouse and keyboard on named UI objects:
//   UIInput.Click(target, button)  pointer enter (as Hover), down, up and click on the target, the events going to the
//                                  first object up from the target that handles them, as Unity's input module does;
//                                  true when some component took the press or the click. The pointer stays over the
//                                  target (EventSystem.IsPointerOverGameObject is true) until Unhover or another Hover.
//   UIInput.Hover(target)          pointer exit from the objects it leaves, enter on the target and its parents.
//   UIInput.Unhover(target)        pointer exit from everything, when the pointer is over the target.
//   UIInput.Leave()                pointer exit from everything: the pointer leaves the UI (for the world under it).
//   UIInput.Type(target, text)     selects a TMP_InputField, sets its text (onValueChanged), then onSubmit, onEndEdit.
//   UIInput.Slide(target, value)   sets a Slider's value (clamped; onValueChanged).
//   UIInput.Choose(target, index)  sets a TMP_Dropdown's value (onValueChanged).
// Each acts only on an active object with an active and interactable component and returns whether it did;
// Click and Hover also not under a CanvasGroup that stops raycasts (blocksRaycasts false).
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class UIInput
    {
        static readonly List<GameObject> hovered = new List<GameObject>();
        static GameObject pointerEnter;
        static PointerEventData data;
        static EventSystem dataSystem;

        internal static bool PointerOverUI => pointerEnter != null && pointerEnter.activeInHierarchy;

        static PointerEventData Data(PointerEventData.InputButton button)
        {
            if (data == null || dataSystem != EventSystem.current)
            {
                dataSystem = EventSystem.current;
                data = new PointerEventData(dataSystem);
            }
            data.button = button;
            return data;
        }

        public static bool Click(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            if (!Reachable(target))
                return false;
            Hover(target);
            var pointer = Data(button);
            pointer.eligibleForClick = true;
            pointer.delta = Vector2.zero;
            pointer.dragging = false;
            pointer.pressPosition = pointer.position;

            var system = EventSystem.current;
            if (system != null && HandlerOf<ISelectHandler>(target) != system.currentSelectedGameObject)
                system.SetSelectedGameObject(null, pointer);

            // Unity's input module also sends initializePotentialDrag on a press and drag events
            // on a move; no drag event is sent here.
            var pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));
            var clickHandler = HandlerOf<IPointerClickHandler>(target);
            pointer.pointerPress = pressed ?? clickHandler;
            pointer.rawPointerPress = target;
            pointer.pointerClick = clickHandler;
            pointer.clickTime = Time.unscaledTime;
            // Always 1. Unity's input module raises clickCount for repeated clicks close together,
            // so a double click never occurs here.
            pointer.clickCount = 1;

            var handled = pointer.pointerPress != null;
            Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer));
            if (pointer.pointerClick != null && pointer.pointerClick == HandlerOf<IPointerClickHandler>(target) && pointer.eligibleForClick)
                handled |= Execute<IPointerClickHandler>(pointer.pointerClick, h => h.OnPointerClick(pointer));

            pointer.eligibleForClick = false;
            pointer.pointerPress = null;
            pointer.rawPointerPress = null;
            pointer.pointerClick = null;
            return handled;
        }

        public static void Hover(GameObject target)
        {
            if (!Reachable(target))
                return;
            var pointer = Data(PointerEventData.InputButton.Left);
            if (pointerEnter == null)
            {
                foreach (var g in hovered.ToArray())
                    Execute<IPointerExitHandler>(g, h => h.OnPointerExit(pointer));
                hovered.Clear();
            }
            if (target == pointerEnter)
                return;
            var common = CommonRoot(pointerEnter, target);
            for (var t = pointerEnter != null ? pointerEnter.transform : null; t != null && t.gameObject != common; t = t.parent)
            {
                Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(pointer));
                hovered.Remove(t.gameObject);
            }
            pointerEnter = target;
            pointer.pointerEnter = target;
            for (var t = target.transform; t != null && t.gameObject != common; t = t.parent)
            {
                Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(pointer));
                hovered.Add(t.gameObject);
            }
            pointer.hovered.Clear();
            pointer.hovered.AddRange(hovered);
        }

        public static void Unhover(GameObject target)
        {
            if (target == null || !hovered.Contains(target))
                return;
            var pointer = Data(PointerEventData.InputButton.Left);
            foreach (var g in hovered.ToArray())
                Execute<IPointerExitHandler>(g, h => h.OnPointerExit(pointer));
            hovered.Clear();
            pointer.hovered.Clear();
            pointerEnter = null;
            pointer.pointerEnter = null;
        }

        public static void Leave() => Unhover(pointerEnter);

        public static bool Type(GameObject target, string text)
        {
            var field = target != null ? target.GetComponentInParent<TMP_InputField>() : null;
            if (field == null || !field.IsActive() || !field.IsInteractable() || field.readOnly)
                return false;
            var system = EventSystem.current;
            if (system != null)
                system.SetSelectedGameObject(field.gameObject, Data(PointerEventData.InputButton.Left));
            field.ActivateInputField();
            field.text = text;
            field.onSubmit.Invoke(field.text);
            field.DeactivateInputField();
            return true;
        }

        public static bool Slide(GameObject target, float value)
        {
            var slider = target != null ? target.GetComponentInParent<Slider>() : null;
            if (slider == null || !slider.IsActive() || !slider.IsInteractable())
                return false;
            slider.value = value;
            return true;
        }

        public static bool Choose(GameObject target, int index)
        {
            var dropdown = target != null ? target.GetComponentInParent<TMP_Dropdown>() : null;
            if (dropdown == null || !dropdown.IsActive() || !dropdown.IsInteractable() || index < 0 || index >= dropdown.options.Count)
                return false;
            dropdown.value = index;
            return true;
        }

        // The pointer reaches an active object unless a CanvasGroup above it stops raycasts.
        static bool Reachable(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
                return false;
            for (var t = target.transform; t != null; t = t.parent)
            {
                var stop = false;
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                        return false;
                    stop |= group.ignoreParentGroups;
                }
                if (stop)
                    break;
            }
            return true;
        }

        // Unity's ExecuteEvents: a component takes an event when it implements the handler and, if a Behaviour, is active and enabled.

        static bool Takes<T>(Component c) => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled);

        internal static bool Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            if (target == null)
                return false;
            var any = false;
            foreach (var c in target.GetComponents<Component>())
            {
                if (!Takes<T>(c))
                    continue;
                any = true;
                try
                {
                    call((T)(object)c);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return any;
        }

        static GameObject HandlerOf<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<Component>())
                    if (Takes<T>(c))
                        return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> call) where T : IEventSystemHandler
        {
            var handler = HandlerOf<T>(root);
            return handler != null && Execute(handler, call) ? handler : null;
        }

        static GameObject CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null)
                return null;
            for (var t = a.transform; t != null; t = t.parent)
                if (b.transform.IsChildOf(t))
                    return t.gameObject;
            return null;
        }
    }
}
