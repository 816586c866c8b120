/*
 * Keeps the HUD list of tracked orders in step with the order service. Once the game reports
 * ready, it subscribes to order start, completion, failure and tracking changes, to the orders
 * popup closing and to the chat-game flag. Each of these rebuilds every slot from
 * OrdersService.Orders, and a start also plays a sound. An orders-blocked signal hides the whole
 * HUD.
 */
using System.Collections.Generic;
using Rendania.Model.Orders;
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania.View.HUD.Orders
{
    public class OrdersHUD : GameMB
    {
        [SerializeField] private int maxOrdersWithTwitch = 3;
        [SerializeField] private GameObject hudContent;
        [SerializeField] private List<OrderHUDSlot> slots;

        private void Start()
        {
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            PrepareForOrders();
            UpdateSlots();
        }

        private void PrepareForOrders()
        {
            OrdersService.OnOrderStarted.Subscribe(_ => OnOrderStarted()).AddTo(this);
            OrdersService.OnOrderCompleted.Subscribe(_ => UpdateSlots()).AddTo(this);
            OrdersService.OnOrderFailed.Subscribe(_ => UpdateSlots()).AddTo(this);
            OrdersService.OnOrderTrackingChanged.Subscribe(_ => UpdateSlots()).AddTo(this);

            GameBlackboardService.OrdersPopupClosed.Subscribe(_ => UpdateSlots()).AddTo(this);
            GameBlackboardService.OnOrdersBlocked.Subscribe(b => SetActive(!b)).AddTo(this);

            TwitchChatGameService.IsChatGameActive.SkipLatestValueOnSubscribe().Subscribe(_ => UpdateSlots()).AddTo(this);
        }

        private void OnOrderStarted()
        {
            PlayNewOrderSound();
            UpdateSlots();
        }

        private void UpdateSlots()
        {
            SetUpSlots(OrdersService.Orders);
        }

        private void SetUpSlots(List<OrderState> orders)
        {
            int slotIndex = 0;
            foreach (var order in orders)
            {
                // An order is skipped if it fails the tracking filter or the cap is reached. For
                // example, with a cap of 3, the chat game active and five tracked orders, the
                // first three fill slots 0 to 2 and the fourth and fifth are skipped.
                if (HasRachedLimit(slotIndex) || !ShouldBeTracked(order))
                {
                    continue;
                }

                slots.GetOrCreate(slotIndex++).SetUp(order, Settings.GetOrder(order.model));
            }

            slots.HideRest(slotIndex);
            // The container is shown only when at least one order got a slot.
            hudContent.SetActive(slotIndex > 0);

            slots.RebuildLayout();
        }

        private bool ShouldBeTracked(OrderState order)
        {
            return order.picked && order.started && !order.completed && order.tracked && order.seen;
        }


        private void PlayNewOrderSound()
        {
            SoundsManager.PlaySoundEffect(Sounds.OrderStarted);
        }


        private bool HasRachedLimit(int index)
        {
            // The cap applies only while the chat game is active, and otherwise every tracked
            // order gets a slot.
            return index >= maxOrdersWithTwitch && TwitchChatGameService.IsChatGameActive.Value;
        }


        private void EditorSetUp()
        {
            EnsureComponent(hudContent, out hudContent, "HUD");
            this.EnsureArray(slots, out slots);
        }
    }
}
