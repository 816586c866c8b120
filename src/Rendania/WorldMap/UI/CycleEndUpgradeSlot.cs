/*
 * Shows the icon of a capital upgrade unlocked this cycle and, on hover, opens the shared
 * CapitalUpgradeTooltip for that upgrade.
 */
using Rendania.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class CycleEndUpgradeSlot : WorldMB, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] Image icon;

		CapitalUpgradeModel model;
		/// <summary>
		/// Non-null only while this slot has the tooltip open; OnDisable checks it to close the
		/// tooltip if the slot is disabled during a hover.
		/// </summary>
		CapitalUpgradeModel shownOnTooltip;

		public void SetUp(CapitalUpgradeModel model)
		{
			this.model = model;
			SetUpIcon();
			SetActive(true);
		}

		void SetUpIcon()
			=> icon.sprite = model.icon;

		void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
		{
			ShowTooltip();
		}

		void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
		{
			HideTooltip();
		}

		void ShowTooltip()
		{
			shownOnTooltip = model;
			GetTooltip()?.Show(RectTransform, model);
		}

		void HideTooltip()
		{
			GetTooltip()?.Hide(RectTransform);
			shownOnTooltip = null;
		}

		void OnDisable()
		{
			if (shownOnTooltip != null) 
				HideTooltip();
		}

		CapitalUpgradeTooltip GetTooltip()
			=> TooltipsService.Get<CapitalUpgradeTooltip>();

		void EditorSetUp()
			=> this.EnsureComponent(icon, out icon, "Mask/Icon");
	}
}
