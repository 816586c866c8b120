/*
 * Switches an order card between five child views (locked, active, completed, failed and waiting
 * to pick), showing one and hiding the other four. SetUp stores the state and derives the view
 * from its flags, and order events then switch it again. The start and fail events are filtered to
 * this slot's own state object. The pick popup's request and closed events stop and restart the
 * card's particle systems.
 */
using System.Linq;
using Rendania.Model.Orders;
using UniRx;
using UnityEngine;

namespace Rendania.View.HUD.Orders
{
    public class OrderSlot : GameMB, ISlot
    {
        [SerializeField] private OrderLockedSlot locked;
        [SerializeField] private OrderActiveSlot active;
        [SerializeField] private OrderCompletedSlot completed;
        [SerializeField] private OrderCompletedSlot failed;
        [SerializeField] private OrderToPickSlot toPick;
        [SerializeField] private ParticleSystem[] particles;

        private OrderState state;

        private void Start()
        {
            // Completion of any order re-derives this card's view from its own flags rather than
            // assuming the completed order was this one.
            OrdersService.OnOrderCompleted.WhenActive(this).Subscribe(_ => SetUpContent()).AddTo(this);
            // A start event for this state chooses the active or the to-pick view by its picked
            // flag.
            OrdersService.OnOrderStarted.Where(o => o == state && o.picked).Subscribe(_ => ShowAsActive()).AddTo(this);
            OrdersService.OnOrderStarted.Where(o => o == state && !o.picked).Subscribe(_ => ShowAsNotPicked()).AddTo(this);
            OrdersService.OnOrderFailed.Where(o => o == state).Subscribe(_ => ShowAsFailed()).AddTo(this);
            GameBlackboardService.OrderPickPopupRequested.WhenActive(this).Subscribe(_ => HideParticles()).AddTo(this);
            GameBlackboardService.OrderPickPopupClosed.WhenActive(this).Subscribe(_ => RestoreParticles()).AddTo(this);
        }


        public void SetUp(OrderState state)
        {
            this.state = state;
            SetUpContent();
            SetActive(true);
        }

        /// <summary>
        /// The checks run in priority order: started but not picked beats failed, failed beats
        /// completed, and any remaining state that is not both started and picked is locked. For
        /// example, started=true and picked=false show to-pick even when completed is set, while
        /// started=false with completed=false shows locked.
        /// </summary>
        private void SetUpContent()
        {
            if (IsToPick())
            {
                ShowAsNotPicked();
                return;
            }

            if (IsFailed())
            {
                ShowAsFailed();
                return;
            }

            if (IsCompleted())
            {
                ShowAsCompleted();
                return;
            }

            if (!IsActive())
            {
                ShowAsLocked();
                return;
            }

            ShowAsActive();
        }

        private void ShowAsLocked()
        {
            locked.Show(state, GetModel());
            active.SetActive(false);
            completed.SetActive(false);
            failed.SetActive(false);
            toPick.SetActive(false);
        }

        private void ShowAsActive()
        {
            locked.SetActive(false);
            active.Show(state, GetModel());
            completed.SetActive(false);
            failed.SetActive(false);
            toPick.SetActive(false);
        }

        private void ShowAsCompleted()
        {
            locked.SetActive(false);
            active.SetActive(false);
            completed.Show(state, GetModel());
            failed.SetActive(false);
            toPick.SetActive(false);
        }

        private void ShowAsNotPicked()
        {
            locked.SetActive(false);
            active.SetActive(false);
            completed.SetActive(false);
            failed.SetActive(false);
            toPick.Show(state);
        }

        private void ShowAsFailed()
        {
            locked.SetActive(false);
            active.SetActive(false);
            completed.SetActive(false);
            failed.Show(state, GetModel());
            toPick.SetActive(false);
        }


        private bool IsCompleted()
        {
            return state.completed;
        }

        private bool IsFailed()
        {
            return state.isFailed;
        }

        private bool IsToPick()
        {
            // The to-pick view covers an order that has started but still awaits a choice among
            // its picks.
            return state.started && !state.picked;
        }

        private bool IsActive()
        {
            return state.started && state.picked;
        }

        private OrderModel GetModel()
        {
            // An order without a model yields null, which OrderLockedSlot treats as not locked by
            // another order.
            if (!state.model.IsNone())
            {
                return Settings.GetOrder(state.model);
            }

            return null;
        }


        private void HideParticles()
        {
            foreach (var p in particles)
            {
                // Particles are halted while the pick popup is requested and restarted with Play
                // when it closes.
                p.ClearStop();
            }
        }

        private void RestoreParticles()
        {
            foreach (var p in particles)
            {
                p.Play();
            }
        }


        private void EditorSetUp()
        {
            this.EnsureComponent(locked, out locked, "LockedContent");
            this.EnsureComponent(active, out active, "ActiveContent");
            this.EnsureComponent(completed, out completed, "CompletedContent");
            this.EnsureComponent(failed, out failed, "FailedContent");
            this.EnsureComponent(toPick, out toPick, "ToPickContent");

            this.EnsureArray(particles, out particles);
        }
    }
}
