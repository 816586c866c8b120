/*
 * HUD button for the orders popup that is shown only after any order has started and, when animate
 * is on, flags unseen orders on its animator. Start wires the click, the tooltip and the blocked
 * signal at once. It subscribes to order start and to popup open and close once the game is ready,
 * and registers a per-update hotkey check. isShown stops the popup from being requested twice:
 * this button sets it, and only the popup-closed event clears it.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class OrdersPopupButton : GameMB
    {
        [SerializeField]
        bool animate = default;
        [SerializeField]
        Animator animator = default;
        [SerializeField]
        Button button = default;
        [SerializeField]
        SimpleTooltipRemoteTrigger tooltipTrigger = default;

        bool isShown;


        void Start()
        {
            StartButton();
            StartAnimator();
            StartTooltip();
            PrepareForEvents();
            CallWhenGameReady(SetUp);
            SetUpUpdate(SelfUpdate);
        }

        void StartButton()
        {
            button.onClick.AddListener(ShowPopup);
        }

        void PrepareForEvents()
        {
            // Blocked hides the button and unblocked shows it, even if no order has started, until
            // the next UpdateView.
            GameBlackboardService.OnOrdersBlocked.Subscribe(b => SetActive(!b)).AddTo(this);
        }

        void StartTooltip()
        {
            tooltipTrigger.SetUp(GetTooltipDesc);
        }

        void StartAnimator()
        {
            // With animate off, the animator never runs, and both UpdateAnimator and the hotkey
            // check do nothing.
            animator.enabled = animate;
        }

        void SetUp()
        {
            OrdersService.OnOrderStarted.Subscribe(_ => UpdateView()).AddTo(this);
            // When the popup opens, the unseen check runs again, so the NewOrder flag follows the
            // service afterwards.
            GameBlackboardService.OrdersPopupOpened.Subscribe(_ => UpdateView()).AddTo(this);
            GameBlackboardService.OrdersPopupClosed.Subscribe(_ => OnPopupClosed()).AddTo(this);
            UpdateView();
        }

        void OnPopupClosed()
        {
            isShown = false;
            UpdateView();
        }

        void UpdateView()
        {
            UpdateButton();
            UpdateAnimator();
        }

        void UpdateButton()
        {
            SetActive(OrdersService.WasAnyOrderStarted());
        }

        void UpdateAnimator()
        {
            if (animate)
            {
                animator.SetBool("NewOrder", OrdersService.IsAnyOrderUnseen());
            }
        }

        void ShowPopup()
        {
            if (isShown)
            {
                // Repeated clicks or hotkey presses are ignored until the closed event resets
                // isShown.
                return;
            }

            isShown = true;
            GameBlackboardService.OrdersPopupRequested.OnNext(true);
        }

        void SelfUpdate()
        {
            // Only the animated variant handles the hotkey.
            if (!animate)
            {
                return;
            }

            if (InputService.WasTriggered(InputConfig.OrdersPopup))
            {
                ShowPopup();
            }
        }

        string GetTooltipDesc()
        {
            return GetText("GameUI_Orders") + " (" + InputService.GetBindingName(InputConfig.OrdersPopup) +
                   ")";
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(animator, out animator);
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
        }
    }
}
