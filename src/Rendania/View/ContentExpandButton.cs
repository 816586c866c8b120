/*
 * Toggles a panel between the height it had at Start and a configured expanded height on each
 * button click. DOTween animates the height and an icon's Z rotation together, so Start must run
 * before the first click to capture the starting height.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View {
    public class ContentExpandButton : MB {

        [SerializeField] private Button button;
        /// <summary>
        /// Both tweens last 1 / animSpeed seconds, so a value of 2 gives 0.5 s.
        /// </summary>
        [SerializeField] private float animSpeed = 1f;
        [SerializeField] private Transform toRotate;
        [SerializeField] private RectTransform toExpand;
        [Header("Animation")]
        [SerializeField] private Ease ease;
        [SerializeField] private float targetHeight;
        /// <summary>
        /// Flipped before the tweens start, so the target getters read the new state. Its inspector
        /// value is the state the first click toggles away from.
        /// </summary>
        [SerializeField] private bool isExpanded;

        private float initialHeight;

        private void Start() {
            button.onClick.AddListener(Switch);
            // Captured once, so every collapse returns to the height the panel had at Start.
            initialHeight = toExpand.sizeDelta.y;
        }

        void Switch() {
            isExpanded = !isExpanded;
            toExpand.DOSizeDelta(GetTargetSize(), 1 / animSpeed).SetEase(ease);
            toRotate.DOLocalRotate(GetTargetRotation(), 1 / animSpeed).SetEase(ease);
        }

        Vector2 GetTargetSize() {
            return new Vector2(toExpand.sizeDelta.x, isExpanded ? targetHeight : initialHeight);
        }

        /// <summary>
        /// The icon sits at 0 degrees on Z when expanded and at 180 when collapsed.
        /// </summary>
        Vector3 GetTargetRotation() {
            return new Vector3(0, 0, isExpanded ? 0 : 180);
        }

        void EditorSetUp() {
            EnsureComponent(button, out button);
            EnsureComponent(toExpand, out toExpand, index: 1);
            EnsureComponent(toRotate, out toRotate, name: "IconRotator");
        }


    }
}
