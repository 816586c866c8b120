/*
 * Fills a race's resolve row. The name, favoring button, need slots and the two effect lists are
 * set once in SetUp, while Update rewrites the resolve and status text every frame from the race
 * that SetUp stored.
 */
using System.Collections.Generic;
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
	// A race's resolve in the resolve popup: now and where it heads, whether the race brings reputation or leaves,
	// its needs and other effects, and its favoring.
	public class RaceResolveSlot : GameMB
	{
		[SerializeField] TMP_Text nameText;
		[SerializeField] TMP_Text resolveText;
		[SerializeField] TMP_Text statusText;
		[SerializeField] FavoringButton favoringButton;
		[SerializeField] List<RaceNeedSlot> needsSlots;
		[SerializeField] RaceOtherEffectsSlot positiveEffects;
		[SerializeField] RaceOtherEffectsSlot negativeEffects;

		RaceModel race;

		public void SetUp(RaceModel race)
		{
			this.race = race;
			nameText.text = race.pluralName.Text;
			favoringButton.SetUp(race);
			SetUpNeeds();
			positiveEffects.SetUp(race, transform);
			negativeEffects.SetUp(race, transform);
			Update();
		}

		void SetUpNeeds()
		{
			var index = 0;
			foreach (var need in race.needs)
			{
				needsSlots.GetOrCreate(index++).SetUp(race, need);
			}

			needsSlots.HideRest(index);
		}

		void Update()
		{
			var resolve = ResolveService.GetRoundedResolveFor(race.Name);
			// The second value is the gap to the previewed target: resolve 12 heading to 15 passes
			// 3 to the counter formatter.
			resolveText.text = GetText("GameUI_ResolvePopup_Resolve", resolve,
				RichTextService.GetFormatedCounter(ResolveService.PreviewTargetResolveFor(race.Name) - resolve));
			statusText.text = GetStatus();
		}

		/// <summary>
		/// Leaving takes precedence over reputation, and reputation over the neutral text.
		/// </summary>
		string GetStatus()
		{
			if (ResolveService.IsRaceLeaving(race.Name))
			{
				// Progress is a fraction turned into a whole percent, e.g. 0.456 becomes 46; the
				// time left is rounded to a whole number as well.
				return GetText("GameUI_RaceResolveBarTooltip_Description_LeavingProgress",
					Mathf.RoundToInt(ResolveService.GetLeavingProgress(race.Name) * 100f),
					Mathf.RoundToInt(ResolveService.GetLeavingTimeLeft(race.Name)));
			}

			if (ResolveService.IsRaceReputationSource(race.Name))
			{
				return GetText("GameUI_RaceResolveBarTooltip_Description_Reputation",
					ResolveService.GetDisplayableReputationChange(race.Name).ToString("0.##"));
			}

			return GetText("GameUI_RaceResolveBarTooltip_Description_Neutral", ResolveService.GetMinResolveForReputation(race.Name));
		}
	}
}
