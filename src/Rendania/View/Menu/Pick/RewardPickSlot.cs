/*
 * Card for one effect reward, with its icon, cost and an optional amount label. It greys out and
 * refuses clicks when off, and reports its state to the SetUp callback. Hovering shows the shared
 * effect tooltip for this card's model. The card remembers which model it put on the tooltip, so
 * it can hide it on exit, on disable, or when the card is reused for a different effect.
 */
using System;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.View.HUD;
using Rendania.View.UI;
using Rendania.WorldMap;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.Menu.Pick
{
	public class RewardPickSlot : WorldMB, IPointerEnterHandler, IPointerExitHandler
	{
		private void Start()
		{
			button.OnClick.Subscribe(_ => OnClick()).AddTo(this);
		}

		public void SetUp(ConditionPickState state, EffectModel model, bool isOn,
			Action<ConditionPickState> onClicked)
		{
			this.state = state;
			this.model = model;
			this.onClicked = onClicked;
			this.isOn = isOn;
			SetUpIcon();
			SetUpCost();
			SetUpText();
			SetUpButton();
			// Runs after SetUpText because it reads the amount text that was just set.
			SetUpTextParent();
			SetAsLast();
			TryHidingTooltip();
			SetActive(true);
		}

		private void SetUpText()
		{
			amountText.text = model.GetAmountText();
		}

		private void SetUpButton()
		{
			button.CanInteract = isOn;
			icon.material = isOn ? null : MB.Prefabs.UIGreyscaleMaterial;
		}

		private void SetUpIcon()
		{
			icon.sprite = model.GetIcon();
		}

		private void SetUpCost()
		{
			costText.text = state.cost.ToString();
		}

		private void OnClick()
		{
			onClicked(state);
		}

		void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
		{
			ShowTooltip();
		}

		void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
		{
			HideTooltip();
		}

		private void TryHidingTooltip()
		{
			// If the card is reused for another effect while its tooltip is up, the stale tooltip
			// is hidden; with the same model it is left showing.
			if (shownOnTooltip != null && shownOnTooltip != model)
			{
				HideTooltip();
			}
		}

		private void ShowTooltip()
		{
			// Recorded before showing, so OnDisable and TryHidingTooltip know this card owns the
			// tooltip.
			shownOnTooltip = model;
			GetTooltip()?.Show(RectTransform, GetTooltipSettings(), model);
		}

		private void HideTooltip()
		{
			GetTooltip()?.Hide(RectTransform);
			shownOnTooltip = null;
		}

		private EffectTooltip GetTooltip() => MB.TooltipsService.Get<EffectTooltip>();

		/// <summary>
		/// Cards without an override component pass null settings to the tooltip.
		/// </summary>
		private TooltipSettings GetTooltipSettings() => GetComponent<TooltipSettingsOverride>()?.settings;

		private void OnDisable()
		{
			if (shownOnTooltip != null)
			{
				HideTooltip();
			}
		}

		private void SetUpTextParent()
		{
			// The amount label's container is shown only when the amount text passes IsNotNone.
			textParent.SetActive(amountText.text.IsNotNone());
		}

		#region Setup

		private void EditorSetUp()
		{
			EnsureComponent(button, out button);
			EnsureComponent(icon, out icon, "Icon");
			EnsureComponent(costText, out costText, "CostBadge/Text");
			EnsureComponent(textParent, out textParent, "Counter");
			EnsureComponent(amountText, out amountText, "Counter/Text");
		}

		#endregion

		[SerializeField] Image icon;
		[SerializeField] TMP_Text costText;
		[SerializeField] TMP_Text amountText;
		[SerializeField] ButtonAdv button;
		[SerializeField] RectTransform textParent;

		ConditionPickState state;
		EffectModel model;
		Action<ConditionPickState> onClicked;
		EffectModel shownOnTooltip;
		bool isOn;
	}
}
