/*
 * The panel tracks the last clicked harvest slot and keeps it in step with ModeService's harvest
 * mode. Each slot reports clicks to OnClick. When the mode turns on, the last clicked slot is
 * highlighted and becomes the current harvest request; when it turns off, the highlight and the
 * selection are cleared.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UniRx;

namespace Rendania.View.HUD
{
	public class HarvestPanel : GameMB
	{
		[SerializeField] HarvestSlot[] slots;

		HarvestSlot lastClicked;

		void Start()
		{
			SetUpEvents();
			SetUpSlots();
		}

		void SetUpEvents()
		{
			ModeService.HarvestMode.Where(isOn => isOn).Subscribe(_ => ModeOn())
				.AddTo(this);
			ModeService.HarvestMode.Where(isOn => !isOn).Subscribe(_ => ModeOff())
				.AddTo(this);
		}

		void ModeOn()
		{
			// ModeOn expects a slot to have been clicked before the mode turns on; lastClicked is
			// used without a null check.
			if (DebugModes.Assertions)
			{
				Assert.IsNotNull(lastClicked);
			}

			lastClicked.Pick();
			SetHarvestRequest(lastClicked);
		}

		void ModeOff()
		{
			lastClicked?.UnPick();
			lastClicked = null;
		}

		void SetUpSlots()
		{
			foreach (HarvestSlot slot in slots)
			{
				slot.SetUp(OnClick);
			}
		}

		void OnClick(HarvestSlot slot)
		{
			// Clicking the already selected slot asks ModeService to unselect instead of
			// reselecting it.
			if (lastClicked == slot)
			{
				ModeService.HarvestSlotUnselected();
				return;
			}

			// While the mode is already on, no mode-on event will follow, so the new slot is
			// picked and requested here directly.
			if (ModeService.HarvestMode.Value)
			{
				slot.Pick();
				SetHarvestRequest(slot);
			}

			lastClicked?.UnPick();
			lastClicked = slot;
			ModeService.HarvestSlotSelected();
		}

		void SetHarvestRequest(HarvestSlot slot)
		{
			ResourcesService.CurrentHarvestRequest.Value = new(slot.Model, slot.IsCancel);
		}

		void EditorSetUp()
		{
			this.EnsureArray(slots, out slots);
		}
	}
}
