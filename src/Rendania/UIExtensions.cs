using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rendania
{
    public static class UIExtensions
    {
        public static void AddCallback(this Button button, UnityAction callback) => button.onClick.AddListener(callback);

        /// <summary>
        /// The task is started and forgotten on each click, so the listener never waits for it and
        /// a second click can start another run before the first ends.
        /// </summary>
        public static void AddCallback(this Button button, Func<UniTaskVoid> callback) => button.onClick.AddListener(() => callback().Forget());

        /// A button that can't be clicked shows its graphic with the given (greyscale) material.
        public static void SetInteractable(this Button button, bool interactable, Material notInteractableMaterial)
        {
            button.interactable = interactable;
            if (button.targetGraphic != null)
                button.targetGraphic.material = interactable ? null : notInteractableMaterial;
        }

        public static void SetAlpha(this Graphic graphic, float alpha)
        {
            // Graphic.color hands back a copy, so the changed alpha only shows once the copy is
            // written back.
            var color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }

        /// Takes the color's rgb and keeps the graphic's own alpha.
        public static void SetWithoutAlpha(this Graphic graphic, Color color)
        {
            color.a = graphic.color.a;
            graphic.color = color;
        }
    }
}
