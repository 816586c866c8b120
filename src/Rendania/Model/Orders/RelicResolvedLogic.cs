/*
 * Counts resolved glade-event relics toward a target of one to ten, optionally limited to
 * dangerous relics or to one label. RelicResolved is the only path that raises amount, and
 * InitState leaves it at zero, so relics resolved before the order do not count. A label also
 * unlocks the override icon and texts, each used only when set. Otherwise the texts come from
 * OrdersConfig, with the dangerous variant chosen when dangerousOnly is on.
 */
using System;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class RelicResolvedLogic : OrderLogic
    {
        [Range(1, 10)]
        public int amount = default;
        public bool dangerousOnly = default;
        [AllowedNull]
        public LabelModel relicLabel = default;
        [AllowedNull]
        public Sprite overrideIcon = default;
        [AllowedNull]
        public LocaText overrideDisplayName = default;
        [AllowedNull]
        public LocaText overrideDescription = default;
        [AllowedNull]
        public LocaText overrideObjectiveText = default;

        public override OrderLogicType Type => OrderLogicType.RelicResolved;
        public override bool Timed => false;
        public override Sprite Icon => GetIcon();
        public override string DisplayName => GetDisplayName();
        public override string Description => GetDescription();

        private Sprite GetIcon()
        {
            // The override icon is used only alongside a relic label; without one, dangerousOnly
            // chooses between the two config icons.
            if (relicLabel != null && overrideIcon != null)
                return overrideIcon;
            if (!dangerousOnly)
                return Config?.relicResolvedIcon;
            return Config?.dangerousRelicResolvedIcon;
        }

        private string GetDisplayName()
        {
            if (relicLabel != null && overrideDisplayName.IsNotNone())
                return overrideDisplayName.Text;

            if (!dangerousOnly)
                return Config?.relicResolvedName.Text;
            return Config?.dangerousRelicResolvedName.Text;
        }

        private string GetDescription()
        {
            // Override texts are localization keys formatted with amount, the same way as the
            // config fallback keys.
            if (relicLabel != null && overrideDescription.IsNotNone())
                return GetText(overrideDescription.key, amount);

            return GetText(dangerousOnly ? Config.dangerousRelicResolvedLogicDesc.key : Config.relicResolvedLogicDesc.key, amount);
        }

        public override string GetObjectiveText(ObjectiveState state)
        {
            if (relicLabel != null && overrideObjectiveText.IsNotNone())
                return GetText(overrideObjectiveText.key, GetAmountText(state));

            // The objective string embeds the progress text, for example progress 2 of target 3,
            // into the chosen localized template.
            return GetText(dangerousOnly ? Config.dangerousRelicResolvedObjective.key : Config.relicResolvedObjective.key, GetAmountText(state));
        }

        public override string GetAmountText() => $"{amount}";

        public override string GetAmountText(ObjectiveState state)
        {
            return RichTextService.GetRichRangeText(state.amount, amount);
        }

        public override void InitState(ObjectiveState state) { }

        public override bool IsCompleted(ObjectiveState state)
        {
            return state.amount >= amount;
        }

        public override void Complete() { }

        public void RelicResolved(ObjectiveState state, Relic relic)
        {
            // The filters apply in order: non-glade relics are ignored, then non-dangerous ones
            // when dangerousOnly is set, then any whose model label differs from relicLabel. Each
            // call that passes all three adds one.
            if (!relic.model.isGladeEvent)
                return;

            if (dangerousOnly && !relic.model.IsDangerous)
                return;

            if (relicLabel != null && relicLabel != relic.model.label)
                return;

            state.amount++;
        }

        public override bool CanBePicked() =>
            true;
        private bool HasLabel() => relicLabel != null;
    }
}
