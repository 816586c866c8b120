/*
 * Builds the caravan choice panel from the embark bonus caravans and fills the row up to three
 * places with locked placeholders. It tracks which slot is picked and publishes that caravan's
 * state to the world blackboard. While a Twitch caravan poll exists, Update reads the poll phase
 * every frame. Creating, in progress and obtaining results disable and unpick every slot. Done
 * enables only the slots the poll allows and picks the first of them. Any other phase, or no poll
 * at all, re-enables every active slot and picks the first one.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Services.Twitch;
using Rendania.View.HUD;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.View.Menu.Pick
{
	public class CaravanPickPanel : WorldMB
	{
		public void SetUp()
		{
			SetUpPickSlots();
			SetUpLockedSlots();
			SetUpPollPanel();
			Update();
		}

		private void SetUpPollPanel()
		{
			pollPanel.SetUp();
		}

		private void SetUpPickSlots()
		{
			int index = 0;
			foreach (var state in MetaStateService.EmbarkBonuses.caravans)
			{
				SetUpSlot(GetOrCreate(slots, index++), state);
			}

			PickFirst();
			this.HideRest(slots, index);
		}

		private void SetUpSlot(CaravanPickSlot slot, EmbarkCaravanState state)
		{
			// Keeps the highlight on the slot that was already picked when the panel is set up
			// again.
			slot.SetUp(state, slot == current, Pick);
		}

		private void SetUpLockedSlots()
		{
			int index = 0;
			// Placeholders fill the gap up to three: two caravans give one locked slot, and three
			// or more give none.
			for (int i = MetaStateService.EmbarkBonuses.caravans.Count; i < 3; i++)
			{
				GetOrCreate(lockedSlots, index++).SetUp();
			}

			this.HideRest(lockedSlots, index);
		}

		private void Pick(CaravanPickSlot slot)
		{
			// Clicking the picked slot again is ignored, so the blackboard is not reassigned.
			if (current == slot)
				return;

			current?.Unpick();
			current = slot;
			current.Pick();
			WorldBlackboardService.PickedCaravan.Value = slot.GetState();
		}

		private void Update()
		{
			if (!WorldPollsService.HavePollForCaravan())
			{
				SetToCurrent();
				return;
			}

			var phase = MB.TwitchPollService.GetPhaseFor(WorldPollsService.GetCaravanPickState());
			switch (phase)
			{
				case TwitchPollPhase.Creating:
					LockSlots();
					break;
				case TwitchPollPhase.InProgress:
					LockSlots();
					break;
				case TwitchPollPhase.ObtainingResults:
					LockSlots();
					break;
				case TwitchPollPhase.Done:
					UnlockSlots();
					break;
				default:
					SetToCurrent();
					break;
			}
		}

		private void SetToCurrent()
		{
			for (int i = 0; i < slots.Count; i++)
			{
				if (!slots[i].ActiveSelf)
					continue;

				slots[i].SwitchButton(true);
			}

			PickFirst();
		}

		private void LockSlots()
		{
			for (int i = 0; i < slots.Count; i++)
			{
				if (!slots[i].ActiveSelf)
					continue;

				SetSlot(slots[i], false, false);
			}

			// Clearing current lets PickFirst or PickFirstUnlocked choose again once the poll
			// finishes or goes away.
			current = null;
			WorldBlackboardService.PickedCaravan.Value = null;
		}

		private void UnlockSlots()
		{
			for (int i = 0; i < slots.Count; i++)
			{
				if (!slots[i].ActiveSelf)
					continue;

				// Slot index i is passed as the caravan index, which holds because slots are
				// filled in the order of the caravans list.
				slots[i].SwitchButton(WorldPollsService.CanPickCaravan(i));
			}

			PickFirstUnlocked();
		}

		private void SetSlot(CaravanPickSlot slot, bool interactable, bool picked)
		{
			slot.SwitchButton(interactable);
			slot.SetPick(picked);
		}

		private void PickFirst()
		{
			if (current != null)
				return;

			// Takes the first slot in the list whether or not it is active.
			Pick(slots.First());
		}

		private void PickFirstUnlocked()
		{
			if (current != null)
				return;

			for (int i = 0; i < slots.Count; i++)
			{
				if (slots[i].ActiveSelf && WorldPollsService.CanPickCaravan(i))
				{
					Pick(slots[i]);
					break;
				}
			}
		}

		#region Setup

		private void EditorSetUp()
		{
			EnsureArray(slots, out slots);
			EnsureArray(lockedSlots, out lockedSlots);
		}

		#endregion

		[SerializeField] CaravanPollPanel pollPanel;
		[SerializeField] List<CaravanPickSlot> slots;
		[SerializeField] List<CaravanLockedSlot> lockedSlots;

		CaravanPickSlot current;
	}
}
