/*
 * One caravan choice card. It shows a race icon with a villager count for each distinct race in
 * the caravan, unknown-race placeholders up to the game's race count, and the caravan's goods and
 * effects. Clicks go to the callback given in SetUp, which the panel uses to pick this card. Pick
 * and Unpick call Highlight and Unhighlight on the card and on every race slot, while SetPick uses
 * the forced variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu.Pick
{
	public class CaravanPickSlot : WorldMB
	{
		private void Start()
		{
			button.AddCallback(OnClick);
		}

		public void SetUp(EmbarkCaravanState state, bool isPicked, Action<CaravanPickSlot> onClick)
		{
			this.state = state;
			this.onClick = onClick;
			SetUpRaces();
			SetUpGoods();
			SetUpEffects();
			SetPick(isPicked);
			SetActive(true);
		}

		private void SetUpRaces()
		{
			int index = 0;
			foreach (var race in GetRevealedRaces())
			{
				GetOrCreate(raceSlots, index++).SetUp(race, GetAmountOf(race));
			}

			// Example: villagers of 2 distinct races with gameplayRaces set to 3 give two known
			// slots and one unknown one.
			for (; index < MB.Settings.gameplayRaces; index++)
			{
				GetOrCreate(raceSlots, index).SetUpUnknown();
			}

			this.HideRest(raceSlots, index);
		}

		/// <summary>
		/// Counts villagers by name, so three entries with this race's name give 3.
		/// </summary>
		private int GetAmountOf(RaceModel race) => state.villagers.Count(v => v == race.Name);

		private void SetUpGoods()
		{
			SetUpGoods(goodsSlots, state.embarkGoods);
		}

		private void SetUpEffects()
		{
			SetUpEffects(effectsSlots, state.embarkEffects, true);
		}

		private IEnumerable<RaceModel> GetRevealedRaces()
		{
			// Distinct runs before the lookup, so each race gets one slot, in the order it first
			// appears.
			return state.villagers.Distinct().Select(MB.Settings.GetRace);
		}

		private void OnClick()
		{
			// Hands this card to the panel's Pick rather than handling selection itself.
			onClick(this);
		}

		public void Pick()
		{
			highlight.Highlight();
			foreach (RaceSlot slot in raceSlots)
			{
				slot.Highlight.Highlight();
			}
		}

		public void Unpick()
		{
			highlight.Unhighlight();
			foreach (RaceSlot slot in raceSlots)
			{
				slot.Highlight.Unhighlight();
			}
		}

		public void SetPick(bool isPicked)
		{
			if (isPicked)
			{
				highlight.ForceHighlight();
				foreach (RaceSlot slot in raceSlots)
				{
					slot.Highlight.ForceHighlight();
				}
			}
			else
			{
				highlight.ForceUnhighlight();
				foreach (RaceSlot slot in raceSlots)
				{
					slot.Highlight.ForceUnhighlight();
				}
			}
		}

		public void SwitchButton(bool isInteractable)
		{
			button.interactable = isInteractable;
		}

		public EmbarkCaravanState GetState() => state;

		#region Setup

		private void EditorSetUp()
		{
			EnsureComponent(button, out button);
			EnsureComponent(highlight, out highlight);
			EnsureArray(raceSlots, out raceSlots);
			EnsureArray(goodsSlots, out goodsSlots);
			EnsureArray(effectsSlots, out effectsSlots);
		}

		#endregion

		[SerializeField] Button button;
		[SerializeField] UIHighlight highlight;
		[SerializeField] List<RaceSlot> raceSlots;
		[SerializeField] List<GoodSlot> goodsSlots;
		[SerializeField] List<EffectSlot> effectsSlots;

		EmbarkCaravanState state;
		Action<CaravanPickSlot> onClick;
	}
}
