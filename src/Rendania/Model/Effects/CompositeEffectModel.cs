/*
 * Bundles several effects into one: applying or removing it walks every nested effect in rewards,
 * while preview, amount text, footnote and state preview each go to one nested effect picked by an
 * index field. Description arguments are strings read from the nested effects that each TextArg
 * points at. Whether it can be drawn combines the base check with all, or any, nested effects
 * being drawable.
 */
using System;
using System.Linq;
using Rendania.Model.Configs;
using Rendania.Services;
using MyBox;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Composite")]
	public class CompositeEffectModel : EffectModel {
		/// <summary>
		/// Converted in array order into the format arguments for the description, and readable one
		/// at a time through GetDescriptionArgument.
		/// </summary>
		[SerializeField] TextArg[] dynamicDescriptionArgs;

		/// <summary>
		/// Every index field below points into this array without a range check, so a stale index
		/// throws IndexOutOfRangeException when its path runs.
		/// </summary>
		public EffectModel[] rewards;
		/// <summary>
		/// Decides, per nested effect in OnApply, between Apply and ConsumeAsNonPerk; OnRemove
		/// calls Remove in both cases.
		/// </summary>
		public bool showEffectsAsPerks;
		[Tooltip("Normally the composite effect fits only if all nested effects fits as well. Use this option to change it so if only one of the nested effects fits - this effect can be drawn.")]
		public bool anyNestedToFit;

		public bool hasNestedPreview;
		public int nestedPreviewIndex;

		[Header("Amount")]
		public bool hasNestedAmount;
		public string amountText;
		public int nestedAmountEffectIndex;

		[Header("Dynamic Retroactive Preview")]
		public bool hasNestedRetroactivePreview;
		public int nestedRetroactivePreviewEffectIndex;

		[Header("Dynamic State Preview")]
		public bool hasNestedStatePreview;
		public int nestedStatePreviewEffectIndex;


		public override bool IsPerk => isPerk;
		public bool isPerk = true;

		protected override string FormatedDescription => TryFormatDescription();
		protected override string GetDescriptionInfo => string.Format("{0} parameters will be taken from Dynamic Description Args", dynamicDescriptionArgs.Length);

		private string AmountPreview => GetAmountText();

		string TryFormatDescription() {
			// The raw key, not description.Text, is handed to GetText together with the converted
			// args.
			string formattedDescription = description.key;
			string[] args = CreateDynamicArgs();
			return GetText(formattedDescription, args);
		}

		string[] CreateDynamicArgs() {
			return Array.ConvertAll(dynamicDescriptionArgs, GetTextArg);
		}

		protected override void OnApply(EffectContextType contextType, int contextId) {
			// Nested effects run in array order, and OnRemove walks the same order rather than
			// reversing it.
			foreach (var reward in rewards) {
				if (this.showEffectsAsPerks) {
					reward.Apply(contextType, contextId);
				} else {
					reward.ConsumeAsNonPerk(contextType, contextId);
				}
			}
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			foreach (var reward in rewards) {
				reward.Remove(contextType, contextId);
			}
		}

		/// <summary>
		/// Start and end read the same nestedPreviewIndex, so the end reaches the effect that was
		/// started; with hasNestedPreview off, both do nothing.
		/// </summary>
		public override void PreviewStart(EffectContextType contextType, int contextId) {
			if (hasNestedPreview) {
				rewards[nestedPreviewIndex].PreviewStart(contextType, contextId);
			}
		}

		public override void PreviewEnd(EffectContextType contextType, int contextId) {
			if (hasNestedPreview) {
				rewards[nestedPreviewIndex].PreviewEnd(contextType, contextId);
			}
		}

		public override string GetAmountText() =>
			hasNestedAmount ? rewards[nestedAmountEffectIndex].GetAmountText() : amountText;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => Settings.RewardColorComposite;

		public override bool HasImpactOn(Buildings.BuildingModel building) {
			if (DebugModes.Assertions) {
				// A composite listing itself would recurse here and in CanBeDrawn without end; the
				// check catches only direct self-reference and runs only with assertions on.
				Assert.IsFalse(rewards.Any(r => r == this), $"{this} has itself in effects!");
			}

			return rewards.Any(r => r.HasImpactOn(building));
		}

		public override bool CanBeDrawn() {
			if (!base.CanBeDrawn()) {
				return false;
			}

			// With an empty rewards array Any gives false and All gives true, so an empty
			// composite can be drawn only in the default all-must-fit mode.
			return anyNestedToFit ? AnyNestedFits() : AllNestedFits();
		}

		bool AnyNestedFits() {
			return rewards.Any(r => r.CanBeDrawn());
		}

		bool AllNestedFits() {
			return rewards.All(r => r.CanBeDrawn());
		}

		public EffectModel GetNestedEffectForStatePreview() {
			return rewards[nestedStatePreviewEffectIndex];
		}

		public override string GetTooltipFootnote() {
			return hasNestedRetroactivePreview ? rewards[nestedRetroactivePreviewEffectIndex].GetTooltipFootnote() : base.GetTooltipFootnote();
		}

		/// <summary>
		/// Example: sourceIndex 1 with type NestedArg0 returns
		/// rewards[1].GetDescriptionArgument(0), which for a nested composite resolves that
		/// composite's own first dynamic arg; an unlisted type throws NotImplementedException.
		/// </summary>
		public string GetTextArg(TextArg arg) {
			return arg.type switch {
				TextArgType.Amount => rewards[arg.sourceIndex].GetAmountText(),
				TextArgType.Description => rewards[arg.sourceIndex].Description,
				TextArgType.RawAmount => rewards[arg.sourceIndex].GetRawAmountText(),
				TextArgType.NestedArg0 => rewards[arg.sourceIndex].GetDescriptionArgument(0),
				TextArgType.NestedArg1 => rewards[arg.sourceIndex].GetDescriptionArgument(1),
				TextArgType.NestedArg2 => rewards[arg.sourceIndex].GetDescriptionArgument(2),
				TextArgType.NestedArg3 => rewards[arg.sourceIndex].GetDescriptionArgument(3),
				_ => throw new NotImplementedException(arg.type.ToString())
			};
		}

		public override string GetDescriptionArgument(int index) {
			if (DebugModes.Assertions) {
				Assert.IsTrue(dynamicDescriptionArgs.HasIndex(index), $"{this} has no dynamic description argument on index {index}!");
			}

			return GetTextArg(dynamicDescriptionArgs[index]);
		}
	}

	
	/// <summary>
	/// One description argument: which nested effect to read, as an index into rewards, and which
	/// of its texts to take.
	/// </summary>
	[Serializable]
	public class TextArg {
		public int sourceIndex;
		public TextArgType type;
	}
}
