using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.UI
{
    /// <summary>
    /// Reports the pointer entering and leaving a UI element, for it to show and hide its tooltip.
    /// </summary>
    public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Subject<PointerEventData> OnPointerEnter { get; } = new Subject<PointerEventData>();
        public Subject<PointerEventData> OnPointerExit { get; } = new Subject<PointerEventData>();

        /// <summary>
        /// The subscriptions end with this component. Each call adds another pair, so two calls run
        /// both callbacks twice.
        /// </summary>
        public void AddCallbacks(Action onEnter, Action onExit)
        {
            OnPointerEnter.Subscribe(_ => onEnter()).AddTo(this);
            OnPointerExit.Subscribe(_ => onExit()).AddTo(this);
        }

        /// <summary>
        /// Implemented explicitly because the subjects already use the handler method names.
        /// </summary>
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) => OnPointerEnter.OnNext(eventData);

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) => OnPointerExit.OnNext(eventData);
    }
}
