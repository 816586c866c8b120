/*
 * A HUD button that asks for the consumption popup and greys itself out while consumption control
 * is not enabled by the meta perks service. Start wires the click and the tooltip at once and
 * subscribes to the blackboard's blocked signal. The first refresh and the visibility choice wait
 * until the game is ready. After that, every blocked signal re-reads the unlock state.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class ConsumptionPopupButton : GameMB
    {
        [SerializeField]
        bool popupAnim = true;
        [SerializeField]
        Button button = default;
        [SerializeField]
        SimpleTooltipRemoteTrigger tooltipTrigger = default;

        void Start()
        {
            StartButton();
            StartTooltipTrigger();
            PrepareForEvents();
            CallWhenGameReady(SetUp);
        }

        void PrepareForEvents()
        {
            // The payload is ignored. Each signal only re-reads the unlock state, so it can grey
            // the button out or restore it.
            GameBlackboardService.OnConsumptionControlBlocked.Subscribe(_ => RefreshButton()).AddTo(this);
        }

        void StartTooltipTrigger()
        {
            tooltipTrigger.SetUp(GetTooltipDesc);
        }

        void SetUp()
        {
            RefreshButton();
            // Visibility is decided once here: the button is hidden if any tutorial is running in
            // this biome.
            SetActive(!TutorialService.IsAnyTutorial(Biome));
        }

        void StartButton()
        {
            button.onClick.AddListener(ShowPopup);
        }

        void ShowPopup()
        {
            // popupAnim is passed on as the event payload, and what happens with it is up to the
            // subscriber.
            GameBlackboardService.ConsumptionPopupRequested.OnNext(popupAnim);
        }

        bool IsUnlocked()
        {
            return MetaPerksService.IsConsumptionControlEnabled();
        }

        void RefreshButton()
        {
            button.SetInteractable(ShouldBeInteractable(), Prefabs.UIGreyscaleMaterial);
        }

        bool ShouldBeInteractable()
        {
            return IsUnlocked();
        }

        /// <summary>
        /// The tooltip trigger calls this lazily, so the text follows the unlock state at the
        /// moment of hovering.
        /// </summary>
        string GetTooltipDesc()
        {
            if (!IsUnlocked())
            {
                return GetText("GameUI_ConsumptionPopupButton_LockedInMeta_Desc");    
            }

            return GetText("MetaReward_ConsumptionControlActivation_Name");
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
        }
    }
}
