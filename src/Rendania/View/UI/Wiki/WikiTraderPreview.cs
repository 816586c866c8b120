/*
 * Fills the trader preview with the trader's icon, name, description and label name. Show stores
 * the trader before the icon and text setup read it. EditorSetUp binds the fields to child objects
 * found by path.
 */
using Rendania.Model.Trade;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    public class WikiTraderPreview : MB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text labelText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private Image icon;

        private TraderModel trader;

        public void Show(TraderModel trader)
        {
            this.trader = trader;

            SetUpIcon();
            SetUpTexts();
        }

        private void SetUpIcon() { icon.sprite = trader.icon; }

        private void SetUpTexts()
        {
            nameText.text = trader.displayName.Text;
            descText.text = trader.description.Text;
            // The label text is the display name of the trader's label object, not a text stored
            // on the trader.
            labelText.text = trader.label.displayName.Text;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(ref nameText, "Name");
            this.EnsureComponent(ref descText, "Desc");
            this.EnsureComponent(ref labelText, "Label");
            this.EnsureComponent(ref icon, "IconParent/Icon");
        }
    }
}
