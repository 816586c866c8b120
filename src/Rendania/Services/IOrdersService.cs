/*
 * Declares the order flow: orders are created from a tier and model, picked through per-order pick
 * options, tracked, and completed or failed. Five event streams cover these transitions, and count
 * and readiness queries run over the Orders list.
 */
using Rendania.Model.Orders;
using System;
using System.Collections.Generic;

namespace Rendania.Services
{
    public interface IOrdersService : IGameService
    {
        IObservable<OrderState> OnOrderStarted { get; }
        IObservable<OrderState> OnOrderPicked { get; }
        IObservable<OrderState> OnOrderCompleted { get; }
        IObservable<OrderState> OnOrderTrackingChanged { get; }
        IObservable<OrderState> OnOrderFailed { get; }
        /// <summary>
        /// A plain List rather than a stream, so change notifications come from the On* observables
        /// above.
        /// </summary>
        List<OrderState> Orders { get; }

        void CompleteOrder(OrderState state, OrderModel model);
        void CompleteRelicOrder(OrderState state, OrderModel model);
        /// <summary>
        /// CanComplete takes the same state and model pair as CompleteOrder and CompleteRelicOrder,
        /// so callers can check it before either.
        /// </summary>
        bool CanComplete(OrderState state, OrderModel model);
        bool WasAnyOrderStarted();
        bool IsAnyOrderUnseen();
        bool IsAnyOrderReadyToComplete();
        bool IsAnyTimedOrderReadyToComplete();
        void SwitchOrderTracking(OrderState order, bool shouldTrack);
        int CountCompletedOrders();
        int CountSuccessfullyCompletedOrders();
        bool AreOrdersBlocked();
        bool CanPickOption(int index);
        bool WasPicked(OrderState order);
        void OrderPicked(OrderState order, OrderPickState pick);
        List<OrderPickState> GetPicksFor(OrderState order);
        OrderState GetCurrentlyPickedOrder();
        /// <summary>
        /// set defaults to 0 at the call site when omitted.
        /// </summary>
        OrderState CreateFullOrder(string tier, OrderModel model, float activeFrom, int set = 0);
        void RemoveEtherealOptions();
    }
}
