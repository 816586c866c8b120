using Rendania.Buildings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// A building in the wiki: its name, category, description and icon.
    /// </summary>
    public class SimplePreview : MB
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text categoryText;
        [SerializeField] TMP_Text descText;
        [SerializeField] Image icon;

        /// <summary>
        /// Sets every field on each call, so one preview can be reused for any building.
        /// </summary>
        public void Show(BuildingModel model)
        {
            nameText.text = model.displayName.Text;
            categoryText.text = model.category.displayName.Text;
            descText.text = model.Description;
            icon.sprite = model.icon;
        }
    }
}
