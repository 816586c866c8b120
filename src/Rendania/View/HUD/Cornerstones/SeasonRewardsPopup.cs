using System.Collections.Generic;
using Rendania.Model;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Cornerstones
{
    /// The season rewards' pick that the rewards button asks for: the options of the current pick, one of which the
    /// player takes as a cornerstone, and a reroll of the options while rerolls are left.
    public class SeasonRewardsPopup : Popup
    {
        [SerializeField] Button closeButton;
        [SerializeField] Button rerollButton;
        [SerializeField] TMP_Text rerollText;
        [SerializeField] List<SeasonRewardSlot> slots;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            rerollButton.AddCallback(CornerstonesService.Reroll);
            GameBlackboardService.OnRewardsPopupRequested
                .Where(_ => CornerstonesService.GetCurrentPick() != null)
                .Subscribe(_ => Show())
                .AddTo(this);
            // A reroll replaces the options in place while the popup is open.
            CornerstonesService.OnReroll.Subscribe(_ => SetUp()).AddTo(this);
        }

        void Show()
        {
            SetUp();
            AnimateShow();
            GameBlackboardService.OnCornerstonesPopupShown.OnNext(Unit.Default);
        }

        void SetUp()
        {
            var pick = CornerstonesService.GetCurrentPick();
            var index = 0;
            foreach (var option in pick.options)
                slots.GetOrCreate(index).SetUp(Settings.GetEffect(option), CornerstonesService.CanPickOption(index++), OnPicked);
            // Slots past the option count are hidden.
            slots.HideRest(index);

            // Rerolls are disabled at zero left; the text shows the same count.
            rerollButton.interactable = CornerstonesService.GetRerollsLeft() > 0;
            rerollText.text = GetText(Texts.UI.RewardPickPopupTexts.RerollKey, CornerstonesService.GetRerollsLeft());
        }

        // the next pick waiting, if any, shows at once
        void OnPicked(EffectModel reward)
        {
            CornerstonesService.Pick(reward);
            // With no pick left the popup closes. Otherwise the next pick's options replace these.
            if (CornerstonesService.GetCurrentPick() == null)
                Hide();
            else
                SetUp();
        }

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
