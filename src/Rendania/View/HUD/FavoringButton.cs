/*
 * A HUD button lets the player favor one race through ResolveService. Start wires three inputs:
 * favoring-blocked events from the blackboard, button clicks, and tooltip pointer enter and exit.
 * Every frame, Update sets whether the button is interactable, applies a sepia material unless the
 * race is favored, and fills the cooldown image. Hovering shows a tooltip and pushes a resolve
 * preview through ChangeRaceEffectPreview, and leaving or clicking reverts it; isPreviewActive
 * keeps apply and revert paired. SetUp must supply the race before the first Update or click,
 * since most members read race.Name.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.View.UI;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.View.HUD
{
	public class FavoringButton : GameMB
	{
		[SerializeField] Button button;
		[SerializeField] Image cooldownBlend;
		[SerializeField] TooltipTrigger trigger;

		RaceModel race;
		/// <summary>
		/// True from the moment a preview is applied until it is reverted, so hovering twice never
		/// stacks the preview deltas.
		/// </summary>
		bool isPreviewActive;

		ResolveConfig Config => Settings.resolveConfig;

		void Start()
		{
			PrepareForEvents();
			StartButton();
			StartTooltip();
		}

		void PrepareForEvents()
		{
			// Block events only end favoring while this button's race is the favored one.
			GameBlackboardService.OnFavoringBlocked.Where(IsFavored)
				.Subscribe(_ => StopFavoring())
				.AddTo(this);
		}

		void StartButton()
		{
			button.AddCallback(OnClick);
		}

		void StartTooltip()
		{
			trigger.OnPointerEnter.Subscribe(_ => ShowTooltip())
				.AddTo(this);
			trigger.OnPointerExit.Subscribe(_ => HideTooltip())
				.AddTo(this);
		}

		/// <summary>
		/// Must run before the first Update, which dereferences race.
		/// </summary>
		public void SetUp(RaceModel race) => this.race = race;

		void OnClick()
		{
			// The preview is reverted before the favor state changes because HideResolvePreview
			// picks which deltas to undo from IsAnyFavored; after the change it would undo the
			// wrong set.
			HideResolvePreview();

			if (IsFavored())
			{
				StopFavoring();
				return;
			}

			// For an unfavored race, any other favored race is cleared first, and this race is
			// favored only when the cooldown allows, so a click during cooldown just ends the
			// current favor.
			ResolveService.StopFavoringRace();
			if (!IsOnCooldown())
			{
				ResolveService.FavorRace(race.Name);
			}
		}

		static void StopFavoring()
		{
			ResolveService.StopFavoringRace();
		}

		bool IsFavored()
		{
			return ResolveService.IsFavored(race.Name);
		}

		void Update()
		{
			UpdateButton();
			UpdateCooldown();
		}

		void UpdateButton()
		{
			button.interactable = ShouldBeInteractable();
			button.image.material = ResolveService.IsFavored(race.Name)
				? null
				: Prefabs.UISepiaMaterial;
		}

		void UpdateCooldown()
		{
			// Remaining cooldown as a fraction of the full cooldown, e.g. 15 left of 60 gives a
			// fill of 0.25.
			cooldownBlend.fillAmount = ResolveService.GetFavorCooldownLeft() / Config.favoringCooldown;
		}

		bool ShouldBeInteractable() => !IsOnCooldown() && EnoughRacesToEnable() && !IsBlocked()
			&& HasAnyMembers();

		bool IsOnCooldown() => ResolveService.IsFavoringOnCooldown();

		/// <summary>
		/// True as soon as one other revealed race has at least one villager; false when no other
		/// revealed race is populated.
		/// </summary>
		bool EnoughRacesToEnable()
		{
			foreach (string race in RacesService.GetRevealedRaces())
			{
				if (race != this.race.Name && VillagersService.GetRaceAmount(race) > 0)
				{
					return true;
				}
			}

			return false;
		}

		bool HasAnyMembers() => VillagersService.GetRaceAmount(race.Name) > 0;
		bool IsBlocked() => EffectsService.IsFavoringBlocked();

		void ShowTooltip()
		{
			TooltipsService.Get<SimpleTooltip>()?.Show(RectTransform, GetTooltipHeader(),
				GetTooltipDesc(), GetComponent<TooltipSettingsOverride>()?.settings);

			ShowResolvePreview();
		}

		void HideTooltip()
		{
			TooltipsService.Get<SimpleTooltip>()?.Hide(RectTransform);

			HideResolvePreview();
		}

		string GetTooltipHeader()
		{
			return GetText("GameUI_UnfairTreatment_Header");
		}

		/// <summary>
		/// Reports the first failing condition in order, too few races then blocked; otherwise it
		/// fills the description with the effect and penalty resolve values and the cooldown
		/// rounded to an int.
		/// </summary>
		string GetTooltipDesc()
		{
			if (!EnoughRacesToEnable())
			{
				return GetText("GameUI_UnfairTreatment_NotEnoughRaces_Description");
			}
			else if (IsBlocked())
			{
				return GetText("GameUI_UnfairTreatment_Blocked_Description");
			}

			return GetText("GameUI_UnfairTreatment_Description",
				Config.favoringEffect.resolve, Config.favoringPenalty.resolve,
				Config.favoringCooldown.RoundToInt());
		}

		/// <summary>
		/// With a race already favored it previews cancelling that favor, otherwise it previews
		/// starting one for this race.
		/// </summary>
		void ShowResolvePreview()
		{
			if (isPreviewActive)
			{
				return;
			}

			if (ResolveService.IsAnyFavored())
			{
				ShowCancelPrevew();
			}
			else
			{
				ShowStartPreview();
			}

			isPreviewActive = true;
		}

		/// <summary>
		/// The branch is chosen from the current favor state, so the revert matches
		/// ShowResolvePreview only if that state has not changed in between.
		/// </summary>
		void HideResolvePreview()
		{
			if (!isPreviewActive)
			{
				return;
			}

			if (ResolveService.IsAnyFavored())
			{
				HideCancelPrevew();
			}
			else
			{
				HideStartPreview();
			}

			isPreviewActive = false;
		}

		/// <summary>
		/// Same branch choice as HideResolvePreview, but it neither checks nor clears
		/// isPreviewActive.
		/// </summary>
		void HideClickPreview()
		{
			if (ResolveService.IsAnyFavored())
			{
				HideCancelPrevew();
			}
			else
			{
				HideStartPreview();
			}
		}

		/// <summary>
		/// Adds favoringEffect to this race and favoringPenalty to every other revealed race;
		/// HideStartPreview adds the negated values, so with effect 5 and penalty 3 the pair
		/// applies +5/+3 and then -5/-3, netting zero.
		/// </summary>
		void ShowStartPreview()
		{
			foreach (RaceModel raceModel in RacesService.ReaveledRaces)
			{
				ResolveService.ChangeRaceEffectPreview(raceModel.Name,
					raceModel == race ? Config.favoringEffect.resolve : Config.favoringPenalty.resolve);
			}
		}

		/// <summary>
		/// Previews removing the live favor: the favored race loses favoringEffect and the others
		/// lose favoringPenalty; HideCancelPrevew adds the same amounts back.
		/// </summary>
		void ShowCancelPrevew()
		{
			foreach (RaceModel raceModel in RacesService.ReaveledRaces)
			{
				ResolveService.ChangeRaceEffectPreview(raceModel.Name,
					ResolveService.IsFavored(raceModel.Name)
						? -Config.favoringEffect.resolve
						: -Config.favoringPenalty.resolve);
			}
		}

		void HideStartPreview()
		{
			foreach (RaceModel raceModel in RacesService.ReaveledRaces)
			{
				ResolveService.ChangeRaceEffectPreview(raceModel.Name,
					raceModel == race ? -Config.favoringEffect.resolve : -Config.favoringPenalty.resolve);
			}
		}

		void HideCancelPrevew()
		{
			foreach (RaceModel raceModel in RacesService.ReaveledRaces)
			{
				ResolveService.ChangeRaceEffectPreview(raceModel.Name,
					ResolveService.IsFavored(raceModel.Name)
						? Config.favoringEffect.resolve
						: Config.favoringPenalty.resolve);
			}
		}

		/// <summary>
		/// Passes each serialized reference to EnsureComponent, using "Blend" as the path for the
		/// cooldown image.
		/// </summary>
		void EditorSetUp()
		{
			this.EnsureComponent<Button>(button, out button);
			this.EnsureComponent<TooltipTrigger>(trigger, out trigger);
			this.EnsureComponent<Image>(cooldownBlend, out cooldownBlend, "Blend");
		}
	}
}
