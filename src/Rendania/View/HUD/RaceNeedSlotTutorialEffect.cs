/*
 * Highlights need slots during the needs step of the second tutorial, only for the first race.
 * After SetUp, entering the Needs phase lights the highlight after a delay, and the NeedsMany
 * phase removes it.
 */
using System.Linq;
using Rendania.Model;
using Rendania.Tutorial.Model;
using UnityEngine;
using UniRx;

namespace Rendania.View.HUD
{
	public class RaceNeedSlotTutorialEffect : GameMB
	{
		[SerializeField] float initialDelay = 2f;
		[SerializeField] float delayPerSlot = 0.2f;
		[SerializeField] UIHighlight highlight;

		public void SetUp(RaceModel race)
		{
			if (ShouldSkip(race))
			{
				return;
			}

			TutorialService.Phase
				.Where(p => p == TutorialPhase.Needs)
				.Delay(GetDelay(), true)
				.Subscribe(_ => highlight.Highlight())
				.AddTo(this);

			TutorialService.Phase
				.Where(p => p == TutorialPhase.NeedsMany)
				.Subscribe(_ => highlight.Unhighlight())
				.AddTo(this);
		}

		/// <summary>
		/// The delay grows with sibling index so slots light up in sequence; with the defaults the
		/// slot at index 2 waits 2 + 0.2 × 2 = 2.4 s.
		/// </summary>
		float GetDelay() => initialDelay + delayPerSlot * transform.GetSiblingIndex();

		bool ShouldSkip(RaceModel race)
		{
			return
				!TutorialService.IsSecondTutorial(Biome) || race != RacesService.Races.First();
		}

		void EditorSetUp()
		{
			this.EnsureComponent(highlight, out highlight, "Icon/Highlight");
		}
	}
}
