/*
 * Button that is visible while the cornerstones service has a current reward pick and opens the
 * rewards popup on click. The event subscriptions start at once: any change to the picks shows the
 * button with a sound, and a rewards-picked event hides it only when no pick remains. When the
 * game is ready, CheckForOngoingPick sets the initial visibility. In debug mode a dev hotkey also
 * opens the popup.
 */
using Rendania.Model;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class SeasonRewardsButton : GameMB
    {
        [SerializeField]
        Button button = default;

        RewardPickState State => CornerstonesService.GetCurrentPick();


        void Start()
        {
            StartButton();
            PrepareForEvents();
            CallWhenGameReady(SetUp);
            SetUpDebugUpdate(DebugUpdate);
        }

        void SetUp()
        {
            CheckForOngoingPick();
        }

        void StartButton()
        {
            button.onClick.AddListener(ShowPopup);
        }

        void PrepareForEvents()
        {
            // The button is shown on every change without checking State, and the sound plays each
            // time.
            CornerstonesService.OnPicksChanged.Subscribe(_ => Show()).AddTo(this);
            // The Where filter keeps the button visible if another pick is still pending after a
            // reward is picked.
            CornerstonesService.OnRewardsPicked.Where(HasNoPick).Subscribe(_ => Hide()).AddTo(this);
        }

        void CheckForOngoingPick()
        {
            if (HasNoPick())
            {
                Hide();
                return;
            }

            Show();
        }

        bool HasNoPick()
        {
            return State == null;
        }

        void Show()
        {
            PlayShowSound();
            SetActive(true);
        }

        void Hide()
        {
            SetActive(false);
        }

        void PlayShowSound()
        {
            SoundsManager.PlaySoundEffect(Sounds.SeasonRewardsButtonShow);
        }

        void ShowPopup()
        {
            GameBlackboardService.OnRewardsPopupRequested.OnNext();
        }

        void DebugUpdate()
        {
            if (!IsDebugMode)
            {
                return;
            }

            if (InputService.WasTriggered(InputConfig.DevSeasonRewardsButton))
            {
                ShowPopup();
            }
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button, "Button");
        }
    }
}
