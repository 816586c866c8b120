/*
 * Shows one wiki category's text and resizes its own height to fit it. SetUp writes the text
 * before AdjustSize, so the height is measured from the new text.
 */
using TMPro;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiCategorySlot : MB, ISlot
    {
        [SerializeField] float margin = 5f;
        [SerializeField] TMP_Text text;

        public void SetUp(Model.Configs.WikiCategory category)
        {
            SetUpText(category);

            SetAsLast();
            AdjustSize();
            SetActive(true);
        }

        void SetUpText(Model.Configs.WikiCategory category)
        {
            text.SetText(category.text);
        }

        void AdjustSize()
        {
            // Only the height changes, and the width keeps the current sizeDelta.x.
            RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, GetRectSize().y);
        }

        public override Vector2 GetRectSize()
        {
            // Adds the margin above and below the text's preferred size. With the default margin
            // of 5 and text 40 high, the result is 50 high, and the width is the text's preferred
            // width.
            return text.GetPreferredValues() + new Vector2(0f, margin * 2f);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(text, out text, "Text");
        }
    }
}
