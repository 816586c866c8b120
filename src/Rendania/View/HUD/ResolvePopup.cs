/*
 * Opens on the blackboard's resolve request. It sets one slot per race in
 * RacesService.ReaveledRaces and hides the slots past that count.
 */
using System.Collections.Generic;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
	// The settlement's resolve race by race: what each revealed race feels, what it brings and which race is favored.
	public class ResolvePopup : Popup
	{
		[SerializeField] Button closeButton;
		[SerializeField] TMP_Text reputationText;
		[SerializeField] List<RaceResolveSlot> slots;

		protected override void Start()
		{
			base.Start();
			closeButton.AddCallback(Hide);
			GameBlackboardService.ResolvePopupRequested.Subscribe(_ => Show()).AddTo(this);
		}

		void Show()
		{
			SetUpSlots();
			AnimateShow();
		}

		void SetUpSlots()
		{
			var index = 0;
			foreach (var race in RacesService.ReaveledRaces)
			{
				slots.GetOrCreate(index++).SetUp(race);
			}

			slots.HideRest(index);
		}

		void Update()
		{
			if (!IsShown())
			{
				return;
			}

			// Rewritten every frame while shown, so the value follows the game. The "0.##" format
			// keeps at most two decimals, so 1.5 shows as 1.5 and 2.0 as 2.
			reputationText.text = GetText("GameUI_ResolvePopup_Reputation", ResolveService.GetDisplayableReputationChange().ToString("0.##"));
		}

		protected override GameObject GetMainParent() => content.gameObject;
	}
}
