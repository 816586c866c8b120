/*
 * HUD button for the newcomers popup. It appears once newcomers arrive and is interactable only
 * while a group is waiting. When the game is ready, RestoreState rebuilds the look from the
 * service: hidden if none were ever picked and none are waiting, otherwise shown and interactable
 * only while waiting. It then follows arrival events, which show and enable it and play a sound,
 * and pick events, which only disable it. A click sends the service's current newcomers to the
 * popup through the blackboard.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class NewcomersPopupButton : GameMB
    {
        [SerializeField]
        Button button = default;
        [SerializeField]
        SimpleTooltipRemoteTrigger tooltipTrigger = default;

        void Start()
        {
            StartButton();
            StartTriggers();
            CallWhenGameReady(SetUp);
        }

        void StartButton()
        {
            button.onClick.AddListener(ShowPopup);
        }

        void StartTriggers()
        {
            tooltipTrigger.SetUp(GetTooltipHeader, GetTooltipDesc);
        }

        void SetUp()
        {
            RestoreState();
            // The subscriptions start after the restored state is applied and end with this object
            // via AddTo.
            NewcomersService.OnNewcomersArrival.Subscribe(_ => Enable()).AddTo(this);
            NewcomersService.OnNewcomersPicked.Subscribe(_ => Disable()).AddTo(this);
        }

        void RestoreState()
        {
            if (!AnyNewcomersPicked() && !AreNewcomersWaitning())
            {
                // Neither picked nor waiting means there is nothing to show yet.
                Hide();
                return;
            }

            SwitchButton(AreNewcomersWaitning());
            SetActive(true);
        }


        void Enable()
        {
            SetActive(true);
            PlayEnabledSound();
            SwitchButton(true);
        }

        void Disable()
        {
            // Picking leaves the button visible but not interactable.
            SwitchButton(false);
        }

        void Hide()
        {
            SetActive(false);
        }

        void SwitchButton(bool isInteractable)
        {
            button.interactable = isInteractable;
        }

        void PlayEnabledSound()
        {
            SoundsManager.PlaySoundEffect(Sounds.SeasonRewardsButtonShow);
        }

        void ShowPopup()
        {
            GameBlackboardService.OnNewcomersPopupRequested.OnNext(NewcomersService.GetCurrentNewcomers());
        }

        string GetTooltipHeader()
        {
            return GetText("GameUI_NewcomersPopup_Header");
        }

        string GetTooltipDesc()
        {
            if (AreNewcomersWaitning())
            {
                return GetText("GameUI_NewcomersPopupButton_Tooltip_Desc_Waiting");
            }

            int minutes = GetMinutesToNextNewcomers();

            // More than one minute shows the count. A value of 1 or less, including 0 or negative,
            // uses the soon text. For example, 80 s rounds to 1 minute and gives the soon text.
            if (minutes > 1)
            {
                return GetText("GameUI_NewcomersPopupButton_Tooltip_Desc_Default", minutes);
            }

            return GetText("GameUI_NewcomersPopupButton_Tooltip_Desc_Soon");
        }

        bool AnyNewcomersPicked()
        {
            return NewcomersService.AnyNewcomersPicked();
        }

        bool AreNewcomersWaitning()
        {
            return NewcomersService.AreNewcomersWaitning();
        }

        int GetMinutesToNextNewcomers()
        {
            // Seconds are converted to minutes and rounded to the nearest value, with .5 going to
            // even. 90 s is 1.5 and becomes 2, while 150 s is 2.5 and also becomes 2.
            return Mathf.RoundToInt(NewcomersService.GetTimeToNextVisit() / 60f);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
            this.EnsureComponent(button, out button, "Button");
        }
    }
}
