using Rendania.Model.Meta;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A meta reward in a list: its icon, name and description.
    /// </summary>
    public class MetaRewardSlot : MB
    {
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;

        public void Show(MetaRewardModel reward)
        {
            icon.sprite = reward.Icon;
            nameText.text = reward.DisplayName;
            descText.text = reward.Description;
            SetActive(true);
        }
    }
}
