using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI
{
    /// <summary>
    /// Switches a list between showing all its elements and only the first few;
    /// shown only when there are more elements than the reduced amount.
    /// </summary>
    public class ExpandButton : MB
    {
        [SerializeField] private Button button;
        [SerializeField] private TMP_Text counterText;
        [SerializeField] private Transform toRotate;

        public ReactiveProperty<bool> IsExpanded { get; } = new ReactiveProperty<bool>();

        private int reducedAmount;
        private int total;

        private void Start()
        {
            button.onClick.AddListener(Switch);
            // ReactiveProperty sends its current value on Subscribe, so the button is drawn once
            // here. After that, each toggle redraws it with the total last passed to UpdateButton.
            IsExpanded.Subscribe(_ => UpdateButton(total)).AddTo(this);
        }

        public void SetUp(int reducedAmount)
        {
            // Until this is called, reducedAmount is 0 and every element counts as hidden.
            this.reducedAmount = reducedAmount;
        }

        public void UpdateButton(int total)
        {
            this.total = total;

            // For example, total 7 with reducedAmount 3 hides 4 and shows "+4". A total of 3 or
            // less hides the button.
            var hidden = total - reducedAmount;
            button.gameObject.SetActive(hidden > 0);
            counterText.text = IsExpanded.Value ? "-" : $"+{hidden}";
            toRotate.localRotation = Quaternion.Euler(0, 0, IsExpanded.Value ? 180 : 0);
        }

        private void Switch() => IsExpanded.Value = !IsExpanded.Value;
    }
}
