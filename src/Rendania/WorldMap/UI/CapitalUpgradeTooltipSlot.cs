/*
 * One reward row in the capital upgrade tooltip: SetUp copies the reward's icon and display name
 * into the row and activates it, so a reused row becomes visible again.
 */
using Rendania.Model.Meta;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class CapitalUpgradeTooltipSlot : WorldMB
	{
		[SerializeField] Image icon;
		[SerializeField] Image frame;
		[SerializeField] TMP_Text nameText;

		public void SetUp(MetaRewardModel model)
		{
			icon.sprite = model.Icon;
			nameText.text = model.DisplayName;
			SetActive(true);
		}

		void EditorSetUp()
		{
			this.EnsureComponent(icon, out icon, "Icon");
			this.EnsureComponent(frame, out frame, "Frame");
			this.EnsureComponent(nameText, out nameText, "Name");
		}
	}
}
