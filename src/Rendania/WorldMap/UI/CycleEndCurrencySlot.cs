/*
 * Shows one meta currency at cycle end as three counters: the amount gained this cycle, the amount
 * spent on upgrades unlocked this cycle, and what remains. While the pointer is over it, the slot
 * shows a GoodTooltip. SetUp stores the model before the icon and counters read it. The
 * showingTooltip flag records an open tooltip so OnDisable can close it.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class CycleEndCurrencySlot : WorldMB, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] Image icon;
		[SerializeField] TMP_Text gained;
		[SerializeField] TMP_Text spent;
		[SerializeField] TMP_Text left;
		[SerializeField] TooltipSettingsOverride tooltipSettings;

		MetaCurrencyModel model;
		bool showingTooltip;

		public void SetUp(MetaCurrencyModel model)
		{
			this.model = model;
			SetUpIcon();
			SetUpCounters();
			SetActive(true);
		}

		void SetUpIcon()
			=> icon.sprite = model.Icon;

		void SetUpCounters()
		{
			var spentAmount = SumSpentCurrency();
			var gainedAmount = MetaEconomyService.GetCycleAmount(model);
			var leftAmount = MetaEconomyService.GetAmount(model);

			gained.text = gainedAmount.ToString();
			// Shows the cycle gain minus spending, then the currently held amount in brackets:
			// gained 50, spent 20 and 35 held gives "30 (35)".
			left.text = $"{gainedAmount - spentAmount} ({leftAmount})";
			spent.text = spentAmount.ToString();
		}

		/// <summary>
		/// Adds up the price entries in this currency across every upgrade unlocked this cycle, so
		/// upgrades costing 10 and 5 of it give 15. Entries in other currencies are skipped.
		/// </summary>
		int SumSpentCurrency()
		{
			var sum = 0;
			foreach (var s in MetaStateService.Capital.currentCycleUnlockedUpgrades)
			{
				foreach (var currencyRef in Settings.GetCapitalUpgrade(s).price)
				{
					if (currencyRef.currency == model)
						sum += currencyRef.amount;
				}
			}

			return sum;
		}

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
			showingTooltip = true;
			GetTooltip()?.Show(RectTransform, tooltipSettings.settings, model.good, View.HUD.GoodTooltipMode.Default);
		}

		void HideTooltip()
		{
			GetTooltip()?.Hide(RectTransform);
			showingTooltip = false;
		}

		View.HUD.GoodTooltip GetTooltip()
			=> TooltipsService.Get<View.HUD.GoodTooltip>();

		/// <summary>
		/// Closes a tooltip that is still open when the slot is disabled, so the tooltip does not
		/// stay shown after the slot is gone.
		/// </summary>
		void OnDisable()
		{
			if (showingTooltip)
				HideTooltip();
		}

		void EditorSetUp()
		{
			this.EnsureComponent(tooltipSettings, out tooltipSettings);
			this.EnsureComponent(icon, out icon, "Icon");
			this.EnsureComponent(gained, out gained, "Gained");
			this.EnsureComponent(spent, out spent, "Spent");
			this.EnsureComponent(left, out left, "Left");
		}
	}
}
