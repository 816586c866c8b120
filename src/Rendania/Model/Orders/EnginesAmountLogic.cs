/*
 * Order objective on how many workshops have their rainpunk unlocked, optionally limited to one
 * rainpunk type. Progress is recounted over all workshops in BuildingsService each time Update
 * runs, instead of being adjusted by events, so the value matches the count as of the last Update.
 * A null type switches every text between the any-engine and typed variants.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class EnginesAmountLogic : OrderLogic
    {
        public override OrderLogicType Type => OrderLogicType.EnginesAmount;
        
        public override bool Timed => false;

        public override Sprite Icon => GetIcon();

        public override string DisplayName => GetDisplayName();

        public override string Description => GetDescription();

        public Sprite icon;
        public bool startWithCurrentValue;
        /// <summary>
        /// Target count, limited to 1 through 10 in the inspector.
        /// </summary>
        [Range(1, 10)] public int amount;
        /// <summary>
        /// Null means any rainpunk type; the texts then use the any-engine keys and leave out the
        /// water name.
        /// </summary>
        [AllowedNull] public BuildingRainpunkModel rainpunkType;

        private Sprite GetIcon() => icon;

        private string GetDisplayName()
        {
            if(AnyType()) return GetText(Config.anyEnginesAmountName.key);
            return GetText(Config.enginesAmountName.key, rainpunkType.water.displayName);
        }

        private string GetDescription()
        {
            if(AnyType()) return GetText(Config.anyEnginesAmountDesc.key, amount);
            return GetText(Config.enginesAmountDesc.key, amount, rainpunkType.water.GetNameWithIcon());
        }

        public override string GetObjectiveText(ObjectiveState state)
        {
            if(AnyType()) return GetText(Config.anyEnginesAmountObjective.key, GetAmountText(state));
            return GetText(Config.enginesAmountObjective.key, GetAmountText(state), rainpunkType.water.GetNameWithIcon());
        }

        public override string GetAmountText() => amount.ToString();
        public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);

        public override void InitState(ObjectiveState state)
        {
            // Without startWithCurrentValue, progress stays as given until the first Update
            // overwrites it.
            if(!startWithCurrentValue) return;

            state.amount = CalculateAmount();
            // Sets completed at once, so an order whose goal is already met counts as done from
            // the start; for example, a target of 2 with three unlocked matching workshops.
            state.completed = IsCompleted(state);
        }

        private int CalculateAmount()
        {
            return BuildingsService.Workshops.Values.Count(IsMatching);
        }

        private bool IsMatching(Workshop workshop)
        {
            return IsUnlocked(workshop) && IsMatchingType(workshop);
        }

        private bool IsUnlocked(Workshop workshop) => workshop.state.rainpunkUnlocked;

        private bool IsMatchingType(Workshop workshop)
        {
            // A null type matches every workshop; otherwise the workshop model's rainpunk must
            // equal it.
            return rainpunkType == null || workshop.model.rainpunk == rainpunkType;
        }

        public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

        public override void Complete()
        {
        }

        public void Update(ObjectiveState state)
        {
            state.amount = CalculateAmount();
        }

        public override bool CanBePicked() => MetaPerksService.IsRainpunkEnabled();
        
        private bool AnyType() => rainpunkType == null;
    }
}
