/*
 * The slot shows one need of one race in the HUD: its icon, the rounded average resolve impact and
 * the goods amount for that race. SetUp stores the pair, sets the icon, arms the tutorial
 * highlight, closes any open tooltip and refreshes at once. Update then refreshes the texts and
 * icon every frame. Hovering opens a RaceNeedTooltip for the pair, and leaving or disabling closes
 * it, with showingTooltip recording whether one is open.
 */
using Rendania.Characters.UI;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
	public class RaceNeedSlot : GameMB, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] Image icon;
		[SerializeField] TMP_Text averageText;
		[SerializeField] TMP_Text goodsText;
		[SerializeField] RaceNeedSlotTutorialEffect tutorialEffect;

		RaceModel race;
		NeedModel need;
		/// <summary>
		/// Set while this slot's tooltip is open, so Hide is only called when something is showing.
		/// </summary>
		bool showingTooltip;

		public void SetUp(RaceModel race, NeedModel need)
		{
			this.race = race;
			this.need = need;

			SetUpIcon();
			SetUpTutorialEffect();
			// Closes a tooltip still open when the slot is set up again, so it does not stay on
			// screen.
			TryHidingTooltip();
			// Calling Update directly fills the texts and icon before the first frame.
			Update();
		}

		void SetUpIcon()
		{
			icon.sprite = need.presentation.GetIcon();
		}

		void SetUpTutorialEffect()
		{
			tutorialEffect.SetUp(race);
		}

		void Update()
		{
			int average = GetAverageImpact();
			UpdateTexts(average);
			UpdateIcon(average);
		}

		void UpdateTexts(int average)
		{
			int amount = need.presentation.GetAmountFor(race);

			// A zero impact or a non-positive amount shows empty text rather than a 0.
			averageText.text = average != 0
				? RichTextService.GetFormatedCounter(average, false)
				: "";

			goodsText.text = amount > 0
				? amount.ToString()
				: "";
		}

		void UpdateIcon(int average)
		{
			// The icon turns greyscale when the average rounds to zero, e.g. an impact of 0.4
			// rounds to 0 and gives a grey icon with blank text.
			icon.material = average != 0
				? null
				: Prefabs.UIGreyscaleMaterial;
		}

		int GetAverageImpact()
		{
			return Mathf.RoundToInt(ResolveService.GetAverageResolveImpact(race.Name, need.effect));
		}

		void TryHidingTooltip()
		{
			if (showingTooltip)
			{
				HideTooltip();
			}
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
			GetTooltip()?.Show(RectTransform, race, need);
		}

		void HideTooltip()
		{
			GetTooltip()?.Hide(need);
			showingTooltip = false;
		}

		RaceNeedTooltip GetTooltip() => TooltipsService.Get<RaceNeedTooltip>();
		TooltipSettings GetTooltipSettings() => GetComponent<TooltipSettingsOverride>()?.settings;

		/// <summary>
		/// Closes the tooltip when the slot is disabled, so it does not outlive the hidden slot.
		/// </summary>
		void OnDisable()
		{
			if (showingTooltip)
			{
				HideTooltip();
			}
		}

		void EditorSetUp()
		{
			this.EnsureComponent<RaceNeedSlotTutorialEffect>(tutorialEffect, out tutorialEffect);
			this.EnsureComponent<Image>(icon, out icon, "Icon");
			this.EnsureComponent<TMP_Text>(averageText, out averageText, "AverageText");
			this.EnsureComponent<TMP_Text>(goodsText, out goodsText, "GoodsText");
		}
	}
}
