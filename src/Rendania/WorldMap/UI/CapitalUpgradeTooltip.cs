/*
 * Fills and shows a hover tooltip for one capital upgrade: its name, a label with the upgrade's
 * current level from the capital service, its icon, and one slot per reward. Show stores the model
 * first because every setup step reads it. It then fills the texts, icon and slots, and calls
 * AnimateShow last, so the tooltip appears with its content already set.
 */
using System.Collections.Generic;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class CapitalUpgradeTooltip : Tooltip, IWorldObject
	{
		[SerializeField] TMP_Text nameText;
		[SerializeField] TMP_Text labelText;
		[SerializeField] Image icon;
		[SerializeField] Rendania.View.SimpleVerticalResizer resizer;

		[SerializeField] List<CapitalUpgradeTooltipSlot> slots;

		CapitalUpgradeModel model;

		public void Show(RectTransform target, CapitalUpgradeModel model)
		{
			this.model = model;
			SetUpTexts();
			SetUpIcon();
			SetUpSlots();
			AnimateShow(target);
		}

		void SetUpTexts()
		{
			nameText.text = model.displayName.Text;
			labelText.text = GetText("WorldUI_CapitalStructure_Level", GetBuildingLevel());
		}

		void SetUpIcon()
			=> icon.sprite = model.icon;

		void SetUpSlots()
		{
			var index = 0;
			foreach (var reward in model.rewards)
			{
				GetOrCreate(slots, index++)
					.SetUp(reward);
			}
			// The resizer and HideRest both get the number of slots used, so three rewards pass 3
			// to each.
			resizer.Resize(index);
			HideRest(slots, index);
		}

		int GetBuildingLevel()
			=> this.GetCapitalService().GetUpgradeLevel(model);

		protected override void EditorSetUp()
		{
			base.EditorSetUp();
			this.EnsureComponent(resizer, out resizer);
			this.EnsureComponent(nameText, out nameText, "Name");
			this.EnsureComponent(labelText, out labelText, "Label");
			this.EnsureComponent(icon, out icon, "IconParent/Icon");
			this.EnsureArray(slots, out slots);
			SetActive(false);
		}
	}
}
