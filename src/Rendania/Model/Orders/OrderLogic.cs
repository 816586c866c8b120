/*
 * Abstract base for a single order objective. Each subclass supplies its type, icon, texts, how to
 * seed an ObjectiveState, and when that state counts as complete. Subclasses also expose their own
 * event or Update methods that change the ObjectiveState passed in. The logic itself holds no
 * per-order progress, so one instance can serve many states.
 */
using System;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public abstract class OrderLogic : Serviceable
    {
        public abstract OrderLogicType Type { get; }
        public abstract bool Timed { get; }
        public abstract Sprite Icon { get; }
        public abstract string DisplayName { get; }
        public abstract string Description { get; }

        public abstract string GetAmountText();
        public abstract string GetAmountText(ObjectiveState state);
        public abstract void InitState(ObjectiveState state);
        public abstract bool IsCompleted(ObjectiveState state);
        public abstract void Complete();
        public abstract bool CanBePicked();

        public virtual bool HasStoredAmount => false;
        public virtual int GetStoredAmount => 0;
        public OrdersConfig Config => Settings.ordersConfig;
        protected string DoneText => GetText("GameUI_Orders_Done");

        public virtual string GetObjectiveText(ObjectiveState state)
        {
            return GetAmountText(state) + " " + DisplayName;
        }

        /// <summary>
        /// Shared formatting for timed objectives. A completed state shows the done text, and a
        /// running comply timer shows the time left (requiredTime 60 and complyTime 15 give 45).
        /// Otherwise it shows the amount against the target, and reversed picks the reversed range
        /// text.
        /// </summary>
        protected string GetAmountTimeText(ObjectiveState state, float requiredTime, int requiredAmount, bool reversed = false)
        {
            if (state.completed)
                return DoneText;
            if (state.complyTime > 0)
                return RichTextService.GetMinSecTimer(requiredTime - state.complyTime);

            if (!reversed)
                return RichTextService.GetRichRangeText(state.amount, requiredAmount);
            return RichTextService.GetRichReversedRangeText(state.amount, requiredAmount);
        }
    }
}
