using TMPro;
using UnityEngine;

namespace Rendania.View {
    /// <summary>
    /// A text that shows a counter.
    /// </summary>
    public class CounterText : MB {

        [SerializeField] private TMP_Text text;

        /// <summary>
        /// This is null until the first Set, so the first call always writes the text, even for 0.
        /// </summary>
        private int? current;

        public void Set(int amount) {
            if (current == amount)
                return;

            current = amount;
            text.text = amount.ToString();
        }
    }
}
