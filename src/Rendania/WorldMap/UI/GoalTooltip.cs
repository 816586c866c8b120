/*
 * Fills a hover tooltip for a goal with its icon, name, label, description and one slot per
 * reward, then shows it. Show stores the model and state, fills every part and marks the listed
 * layout groups for rebuild before it calls AnimateShow. Update marks the layouts again every
 * frame, so sizes follow text or slots that change after the tooltip is shown.
 */
using System.Collections.Generic;
using Rendania.Model.Goals;
using Rendania.Services;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class GoalTooltip : Tooltip
	{
		[SerializeField] Image icon;
		[SerializeField] TMP_Text nameText;
		[SerializeField] TMP_Text labelText;
		[SerializeField] TMP_Text objectiveText;

		[SerializeField] GameObject expParent;
		[SerializeField] TMP_Text expText;
		[SerializeField] List<MetaRewardSlot> rewardsSlots;

		[SerializeField] List<LayoutGroup> layoutGroups;

		GoalModel model;
		GoalState state;

		public void Show(RectTransform target, GoalModel model, GoalState state)
		{
			this.model = model;
			this.state = state;

			SetUpIcon();
			SetUpTexts();
			SetUpSlots();
			UpdateLayouts();

			AnimateShow(target);
		}

		void SetUpIcon() => icon.sprite = model.icon;

		void SetUpTexts()
		{
			nameText.text = model.displayName.Text;
			labelText.text = model.label.ToString();
			objectiveText.text = model.Description;
		}

		void SetUpSlots()
		{
			int index = 0;
			foreach (var reward in model.rewards)
			{
				// Slots are reused by index: two rewards fill indices 0 and 1, and HideRest then
				// receives 2.
				GetOrCreate(rewardsSlots, index++).Show(reward);
			}

			HideRest(rewardsSlots, index);
		}

		void Update()
		{
			UpdateLayouts();
		}

		void UpdateLayouts()
		{
			foreach (var layout in layoutGroups)
			{
				LayoutRebuilder.MarkLayoutForRebuild(layout.GetRectTransform());
			}
		}

		/// <summary>
		/// The delay before showing is read from the tooltips config's capitalUpgradeDelay value.
		/// </summary>
		protected override float GetShowDelay()
			=> Settings.tooltipsConfig.capitalUpgradeDelay;

		protected override void EditorSetUp()
		{
			base.EditorSetUp();
			this.EnsureComponent(icon, out icon, "IconParent/Mask/Icon");
			this.EnsureComponent(nameText, out nameText, "Name");
			this.EnsureComponent(labelText, out labelText, "Label");
			this.EnsureComponent(objectiveText, out objectiveText, "Goal/ObjectiveText");

			EnsureComponent(expParent, out expParent, "Rewards/ExpSlot");
			this.EnsureComponent(expText, out expText, "Rewards/ExpSlot/Amount");
			this.EnsureArray(rewardsSlots, out rewardsSlots);

			EnsureArray(layoutGroups, out layoutGroups);
		}
	}
}
