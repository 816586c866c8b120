/*
 * Shows one meta currency's icon, optional name and amount, and opens a GoodTooltip on hover
 * unless disableTooltip is set. SetUp is also the refresh path: WorldCurrenciesBar calls it on
 * each tick with a new MetaCurrency, so every call looks up the currency's data by name again. The
 * showingTooltip flag records an open tooltip for TryHidingTooltip and OnDisable.
 */
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class MetaCurrencySlot : WorldMB, IPointerEnterHandler, IPointerExitHandler
	{
		/// <summary>
		/// When true, any tooltip open at the moment SetUp runs is closed, so under the bar's
		/// periodic refresh an open tooltip closes at the next tick.
		/// </summary>
		[SerializeField] bool hideTooltipOnSetUp = true;
		[SerializeField] Image icon;
		[SerializeField] TextPlate counter;
		[SerializeField] TMP_Text nameText;
		[SerializeField] RectTransform rect;

		[SerializeField] bool disableTooltip;

		MetaCurrency currency;
		bool showingTooltip;

		public void SetUp(MetaCurrency currency, bool setAsLast = false)
		{
			this.currency = currency;

			SetUpIcon();
			SetUpName();
			SetUpCounter();
			SetAsLast(setAsLast);
			TryHidingTooltip();

			SetActive(true);
		}

		void SetUpIcon() => icon.sprite = Settings.GetMetaCurrency(currency.name).Icon;

		void SetUpName()
		{
			// The name text is optional, and slots without one leave the name out.
			if (nameText == null)
			{
				return;
			}
			
			nameText.text = Settings.GetMetaCurrency(currency.name).DisplayName;
		}

		void SetUpCounter()
			=> counter.SetText(currency.amount.ToString(), RectTransform.rect.width);

		void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
		{
			if (disableTooltip)
			{
				return;
			}
			ShowTooltip();
		}

		void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
		{
			if (disableTooltip)
			{
				return;
			}

			HideTooltip();
		}

		void TryHidingTooltip()
		{
			if (hideTooltipOnSetUp && showingTooltip)
				HideTooltip();
		}

		void ShowTooltip()
		{
			showingTooltip = true;
			GetTooltip()?.Show(rect, GetTooltipSettings(), Settings.GetMetaCurrency(currency.name).good, GoodTooltipMode.None);
		}

		void HideTooltip()
		{
			GetTooltip()?.Hide(rect);
			showingTooltip = false;
		}

		GoodTooltip GetTooltip() => TooltipsService.Get<GoodTooltip>();

		/// <summary>
		/// Returns null when the object has no TooltipSettingsOverride, and that null is passed on
		/// to the tooltip.
		/// </summary>
		TooltipSettings GetTooltipSettings()
			=> GetComponent<TooltipSettingsOverride>()?.settings;

		void OnDisable()
		{
			if (showingTooltip)
				HideTooltip();
		}

		public void SetAsLast(bool setAsLast)
		{
			if (setAsLast)
				transform.SetAsLastSibling();
		}

		void EditorSetUp()
		{
			this.EnsureComponent(rect, out rect);
			this.EnsureComponent(icon, out icon, "Icon");
			this.EnsureComponent(counter, out counter, "Counter/Text");
			this.EnsureComponent(nameText, out nameText, "NameText");
		}
	}
}
