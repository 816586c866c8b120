/*
 * Draws the world calendar as a bar running from one storm to the next, with a storm marker,
 * markers for cities and a finish button that ends the cycle once a storm is about to come. Start
 * waits for the map before running SetUp, but wires the button, the tooltip and the event
 * subscriptions at once. The cycle-end and forced cycle-end events rerun the full SetUp, while
 * closing the cycle-end popup refreshes only the finish highlight. AddTo ties every subscription
 * to this component's lifetime.
 */
using System.Collections.Generic;
using Rendania.View.HUD;
using Rendania.WorldMap.Model;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
	public class WorldCalendarDisplay : WorldMB
	{
		[Header("Settings")]
		public bool showNames;

		[SerializeField] Slider bar;
		[SerializeField] RectTransform parent;
		[SerializeField] RectTransform stormBar;

		[SerializeField] Button finishButton;
		[SerializeField] SimpleTooltipRemoteTrigger finishButtonTrigger;
		[SerializeField] GameObject finishHeader;
		[SerializeField] ParticleSystem finishHighlight;

		[SerializeField] List<WorldCalendarCitySlot> citiesSlots;

		WorldConfig Config => Settings.worldConfig;
		/// <summary>
		/// Years elapsed in the current cycle: with 10 years between storms and 3 years to the
		/// storm, Year is 7.
		/// </summary>
		float Year => Config.yearsBetweenStorms - WorldCalendarService.YearsToStorm;

		void Start()
		{
			CallWhenMapReady(SetUp);

			StartButtons();
			StartTooltipTriggers();
			PrepareForEvents();
		}

		void StartButtons()
		{
			finishButton.OnClickAsObservable()
			            .Subscribe(_ => FinishCycle())
			            .AddTo(this);

			WorldBlackboardService.CycleEndingEnded
			                      .Subscribe(_ => SetUp())
			                      .AddTo(this);
		}

		void StartTooltipTriggers()
		{
			this.finishButtonTrigger.SetUp(GetFinishButtonTooltipDesc);
		}

		void PrepareForEvents()
		{
			WorldBlackboardService.CycleEndingEnded
			                      .Subscribe(_ => SetUp())
			                      .AddTo(this);

			WorldBlackboardService.CycleEndPopupClosed
			                      .Subscribe(_ => SetUpHighlight())
			                      .AddTo(this);

			WorldCalendarService.OnCycleEndForced
			                    .Subscribe(_ => SetUp())
			                    .AddTo(this);
		}

		void SetUp()
		{
			SetUpStormBar();
			SetUpProgressElements(GetCurrentProgress());
			SetUpCitiesSlots();
			SetUpHighlight();
		}

		void SetUpHighlight()
		{
			finishHeader.SetActive(CanCycleBeFinished());
			finishHighlight.SetActive(CanCycleBeFinished());
		}

		void SetUpStormBar()
		{
			// Places the storm marker at 1 minus minYearsToStart divided by yearsBetweenStorms of
			// the parent, so 2 of 10 gives 0.8. The cast makes the division floating-point.
			stormBar.SetNormalizedXPosition(parent, 1f - (float)Config.minYearsToStart / Config.yearsBetweenStorms);
		}

		void SetUpProgressElements(float progress)
		{
			bar.value = progress;
		}

		void SetUpCitiesSlots()
		{
			var index = 0;
			foreach (var (pos, state) in WorldStateService.WorldState.cities)
			{
				// Cities at the zero position and cities that already have a faction get no
				// marker.
				if (pos == Vector3Int.zero)
					continue;
				if (!state.faction.IsNone())
					continue;

				GetOrCreate(citiesSlots, index++)
					.SetUp(CalculateCityPos(state), GetCityName(state));
			}

			HideRest(citiesSlots, index);
		}

		string GetCityName(WorldCityState state)
		{
			if (!showNames)
				return null;

			return WorldStateService.GetDisplayNameFor(state.field);
		}

		Vector2 CalculateCityPos(WorldCityState state)
		{
			// Maps the city's start year onto the parent's width, so year 5 of 10 on a parent 400
			// wide gives x 200.
			var x = Mathf.Lerp(0, parent.rect.width, (float)state.startYear / Config.yearsBetweenStorms);
			return new Vector2(x, 0);
		}

		/// <summary>
		/// With Year 7 of 10, the bar value is 0.7.
		/// </summary>
		float GetCurrentProgress() => Year / Config.yearsBetweenStorms;

		void FinishCycle()
		{
			// A click that comes too early plays the failed sound and sends no request.
			if (!CanCycleBeFinished())
			{
				PlayFailedClickSound();
				return;
			}

			// The request is sent through the blackboard subject. The highlight is switched off
			// here and is set again from CanCycleBeFinished when the cycle-end popup closes.
			WorldBlackboardService.CycleEndRequested.OnNext(Unit.Default);
			finishHighlight.SetActive(false);
			PlayRegularClickSound();
		}

		bool CanCycleBeFinished() => WorldCalendarService.IsStormAboutToCome();

		string GetFinishButtonTooltipDesc()
		{
			if (!WorldCalendarService.IsStormAboutToCome())
				return GetText("WorldUI_MetaCalendar_FinishButton_ToEarly");
			
			return GetText("WorldUI_MetaCalendar_EndCycleTooltip");
		}

		void Refresh()
		{
			SetUp();
		}

		void EditorSetUp()
		{
			this.EnsureComponent(parent, out parent, "BG");
			this.EnsureComponent(stormBar, out stormBar, "BG/StormBar");
			this.EnsureComponent(bar, out bar, "BG/Mask/Fill");

			this.EnsureComponent(finishButton, out finishButton, "FinishButton");
			this.EnsureComponent(finishButtonTrigger, out finishButtonTrigger, "FinishButton");
			this.EnsureComponent(finishHighlight, out finishHighlight, "FinishButton/Highlight");
			this.EnsureComponent(finishHeader, out finishHeader, "FinishButton/FinishHeader");

			this.EnsureArray(citiesSlots, out citiesSlots);
		}
	}
}
