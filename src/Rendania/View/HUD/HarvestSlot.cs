/*
 * One harvest button is tied to a natural resource model and either marks or cancels marking.
 * SetUp from the panel stores the click callback and starts the button listener, a once-a-second
 * interactability check and a per-frame shortcut check. In tutorial biomes the button is usable
 * only when a camp producing the resource exists and has workers; elsewhere both checks pass. The
 * tooltip text is built on demand through the remote trigger and names either the blocking reason
 * or the key bindings.
 */
using System;
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.View.HUD
{
	public class HarvestSlot : GameMB
	{
		[SerializeField] Button button;
		[SerializeField] GameObject highlight;
		[SerializeField] SimpleTooltipRemoteTrigger tooltipTrigger;
		[Header("Manual")]
		[SerializeField] NaturalResourceModel model;
		[SerializeField] bool isCancel;

		/// <summary>
		/// Set by SetUp and called without a null check, so SetUp must run before any click or
		/// shortcut.
		/// </summary>
		Action<HarvestSlot> onClick;

		public NaturalResourceModel Model => model;
		public bool IsCancel => isCancel;

		void Start()
		{
			tooltipTrigger.SetUp(GetTooltipText);
		}

		public void SetUp(Action<HarvestSlot> onClick)
		{
			this.onClick = onClick;

			SetUpButton();
			SetUpSlowUpdate();
			SetUpUpdate(UpdateInput);
		}

		void SetUpButton()
		{
			button.OnClickAsObservable().Subscribe(_ => OnClick())
				.AddTo(this);
		}

		void SetUpSlowUpdate()
		{
			// Runs once right away so interactability is correct before the first one-second tick.
			SlowUpdate();
			RXService.Interval(1f, true).Subscribe(_ => SlowUpdate())
				.AddTo(this);
		}

		void OnClick() => onClick(this);

		public void Pick() => highlight.SetActive(true);
		public void UnPick() => highlight.SetActive(false);

		/// <summary>
		/// Outside tutorials this returns true without looking at any camp.
		/// </summary>
		public bool IsAnyCampBuilt()
		{
			if (!TutorialService.IsAnyTutorial(Biome))
			{
				return true;
			}

			foreach (Camp camp in BuildingsService.Camps.Values)
			{
				if (IsProducingCurrentResource(camp))
				{
					return true;
				}
			}

			return false;
		}

		public bool IsAnyForagerWorking()
		{
			if (!TutorialService.IsAnyTutorial(Biome))
			{
				return true;
			}

			foreach (Camp camp in BuildingsService.Camps.Values)
			{
				// A camp producing the resource counts here only when it has at least one worker.
				if (IsProducingCurrentResource(camp) && camp.CountWorkers() > 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Matches when any of the camp's recipes produces a good whose name equals the model's
		/// RefGoodName.
		/// </summary>
		bool IsProducingCurrentResource(Camp camp)
		{
			return Array.Exists(camp.model.recipes,
				c => c.refGood.Name == Model.RefGoodName);
		}

		void SlowUpdate()
		{
			button.interactable = IsAnyCampBuilt() && IsAnyForagerWorking();
		}

		/// <summary>
		/// Checks in order for no camp, then no foragers; otherwise it gives the cancel text with
		/// three bindings or the default text with four.
		/// </summary>
		string GetTooltipText()
		{
			if (!IsAnyCampBuilt())
			{
				return GetText("GameUI_HUD_Harvest_NoCamps");
			}
			else if (!IsAnyForagerWorking())
			{
				return GetText("GameUI_HUD_Harvest_NoForagers");
			}

			if (IsCancel)
			{
				return GetText("GameUI_HUD_Harvest_Cancel",
					InputService.GetBindingName(InputConfig.InputModifierMore),
					InputService.GetBindingName(InputConfig.InputModifierAlternative),
					InputService.GetBindingName(InputConfig.ClearingTreesMarking));
			}

			return GetText("GameUI_HUD_Harvest_Default",
				InputService.GetBindingName(InputConfig.InputModifierMore),
				InputService.GetBindingName(InputConfig.InputModifierControl),
				InputService.GetBindingName(InputConfig.InputModifierAlternative),
				InputService.GetBindingName(InputConfig.MarkingTrees));
		}

		void UpdateInput()
		{
			// The shortcut fires only while the button is interactable, so the keyboard obeys the
			// same camp and forager gating as the mouse.
			if (button.interactable && InputService.WasTriggered(GetShortcutAction()))
			{
				OnClick();
			}
		}

		UnityEngine.InputSystem.InputAction GetShortcutAction()
		{
			return IsCancel ? InputConfig.ClearingTreesMarking : InputConfig.MarkingTrees;
		}

		public void EditorSetUp()
		{
			this.EnsureComponent<Button>(button, out button);
			this.EnsureComponent<SimpleTooltipRemoteTrigger>(tooltipTrigger, out tooltipTrigger);
			this.EnsureComponent(highlight, out highlight, "Highlight");
			// Leaves the highlight hidden after editor setup.
			UnPick();
		}
	}
}
