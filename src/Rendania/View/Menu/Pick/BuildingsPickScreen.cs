/*
 * Screen where the player spends preparation points on starting goods and rewards before
 * embarking. Show moves earlier picks back into the options. Each click moves one entry between an
 * options list and its picked list in the shared embark bonuses state, then calls UpdateView,
 * which re-sorts the lists and refills the slots, the points counter and the confirm button.
 * Confirming calls the callback given to Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Tutorial.Model;
using Rendania.View.UI;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu.Pick
{
    public class BuildingsPickScreen : WorldMB
    {
        [Header("Settings")]
        public int maxInOffer = 5;

        [Header("References")]
        [SerializeField] private ButtonAdv confirmButton;
        [SerializeField] private TMPro.TMP_Text costCounter;
        [SerializeField] private List<RewardPickSlot> rewardOfferSlots;
        [SerializeField] private List<RewardPickSlot> rewardPickedSlots;
        [SerializeField] private List<GoodPickSlot> goodsOfferSlots;
        [SerializeField] private List<GoodPickSlot> goodsPickedSlots;

        /// <summary>
        /// This is set by Show, so Show must run before the confirm button can embark.
        /// </summary>
        Action embarkCallback;
        DifficultyModel difficulty;

        EmbarkBonusesState State => MetaStateService.EmbarkBonuses;

        void Start()
        {
            StartButtons();
            PrepareForEvents();
        }

        void StartButtons()
        {
            confirmButton.OnClick.Subscribe(_ => TryConfirm().Forget()).AddTo(this);
        }

        void PrepareForEvents()
        {
            // Skipping the latest value means only later phase changes trigger an update;
            // UpdateView covers the current state.
            TutorialService.Phase
                .SkipLatestValueOnSubscribe()
                .Subscribe(_ => UpdateConfirmButton())
                .AddTo(this);

            WorldBlackboardService.PickedCaravan
                .Subscribe(_ => UpdateConfirmButton())
                .AddTo(this);
        }

        public void Show(DifficultyModel difficulty, Action embarkCallback)
        {
            this.embarkCallback = embarkCallback;
            this.difficulty = difficulty;

            RestoreState();
            UpdateView();
        }

        /// <summary>
        /// Picks are kept here, so moving to a smaller budget can make the counter negative and
        /// disable the confirm button.
        /// </summary>
        public void AdjustToDifficulty(DifficultyModel difficulty)
        {
            this.difficulty = difficulty;

            UpdateView();
        }

        void UpdateView()
        {
            // Sorting runs first so that slot indices follow the sorted order. A deselected entry,
            // appended to the end of its options list, returns to its sorted place.
            SortState();

            UpdateBuildingsSlots();
            UpdateCostBar();
            UpdateConfirmButton();
        }

        void UpdateBuildingsSlots()
        {
            UpdateGoodsOfferSlots();
            UpdateGoodsPickedSlots();
            UpdateRewardsOfferSlots();
            UpdateRewardsPickedSlots();
        }

        void UpdateRewardsOfferSlots()
        {
            var i = 0;
            foreach (var pick in State.effectsOptions)
            {
                var effect = Settings.GetEffect(pick.name);
                this.GetOrCreate(rewardOfferSlots, i++)
                    .SetUp(pick, effect, CanPickMore(), OnOfferRewardClicked);
            }

            // Slots are filled by index in list order, and HideRest gets the count filled. For
            // example, three options fill slots 0 to 2 and pass 3 on.
            this.HideRest(rewardOfferSlots, i);
        }

        void UpdateGoodsOfferSlots()
        {
            var i = 0;
            foreach (var pick in State.goodsOptions)
            {
                this.GetOrCreate(goodsOfferSlots, i++)
                    .SetUp(pick, CanPickMore(), OnOfferGoodClicked);
            }

            this.HideRest(goodsOfferSlots, i);
        }

        void UpdateGoodsPickedSlots()
        {
            var i = 0;
            foreach (var pick in State.goodsPicked)
            {
                this.GetOrCreate(goodsPickedSlots, i++)
                    .SetUp(pick, true, OnPickedGoodClicked);
            }

            this.HideRest(goodsPickedSlots, i);
        }

        void UpdateRewardsPickedSlots()
        {
            var i = 0;
            foreach (var pick in State.rewardsPicked)
            {
                this.GetOrCreate(rewardPickedSlots, i++)
                    .SetUp(pick, Settings.GetEffect(pick.name), true, OnPickedRewardClicked);
            }

            this.HideRest(rewardPickedSlots, i);
        }

        void OnOfferRewardClicked(ConditionPickState pick)
        {
            // The click handlers move entries without checking the budget. Overspending shows as a
            // red counter and a disabled confirm button.
            State.effectsOptions.Remove(pick);
            State.rewardsPicked.Add(pick);

            UpdateView();
        }

        void OnOfferGoodClicked(GoodPickState pick)
        {
            State.goodsOptions.Remove(pick);
            State.goodsPicked.Add(pick);

            UpdateView();
        }

        void OnPickedRewardClicked(ConditionPickState pick)
        {
            State.rewardsPicked.Remove(pick);
            State.effectsOptions.Add(pick);

            UpdateView();
        }

        void OnPickedGoodClicked(GoodPickState pick)
        {
            State.goodsPicked.Remove(pick);
            State.goodsOptions.Add(pick);

            UpdateView();
        }

        void UpdateCostBar()
        {
            var left = CalculatePointsLeft();
            costCounter.text = left.ToString();
            costCounter.color = GetCounterColor(left);
        }

        Color GetCounterColor(int left)
        {
            // A negative balance, meaning more was spent than the budget allows, shows in light
            // red. Zero or more shows in light green.
            if (left < 0)
            {
                return Colors.LightRed;
            }

            return Colors.LightGreen;
        }

        void UpdateConfirmButton()
        {
            confirmButton.CanInteract = CanStartGame();
        }

        async UniTask TryConfirm()
        {
            // The prompt appears only while both points and options remain. Declining keeps the
            // screen open, and accepting, or having nothing left to spend, embarks.
            if (HasUnspentPointsLeft() &&
                !await GetDecisionPopup()
                    .Show(GetText("MenuUI_BuildingsPick_ConfirmPrompt_Header"),
                        GetText("MenuUI_BuildingsPick_ConfirmPrompt_Description")))
            {
                return;
            }

            embarkCallback();
        }

        public async UniTask<bool> TryHide()
        {
            // Closing with nothing spent needs no confirmation. Otherwise the decision popup's
            // answer tells the caller whether to close.
            if (!AnyPointSpent())
            {
                return true;
            }

            return await GetDecisionPopup()
                .Show(GetText("MenuUI_BuildingsPick_ClosePrompt_Header"),
                    GetText("MenuUI_BuildingsPick_ClosePrompt_Description"));
        }

        public int GetPointsUsed()
        {
            // For example, a budget of 10 with 6 points left gives 4 used.
            return GetMaxPreparationPoints() - CalculatePointsLeft();
        }

        bool AnyPointSpent()
        {
            return CalculatePointsLeft() < GetMaxPreparationPoints();
        }

        bool HasUnspentPointsLeft()
        {
            // Both must be positive. For example, 2 points left with no options remaining counts
            // as nothing unspent.
            return CalculatePointsLeft() > 0 && SumOptionsLeft() > 0;
        }

        int SumOptionsLeft()
        {
            return State.effectsOptions.Count + State.goodsOptions.Count;
        }

        bool CanStartGame()
        {
            return !TutorialService.IsActive() && CalculatePointsLeft() >= 0 && IsCaravanPicked();
        }

        bool IsCaravanPicked()
        {
            return WorldBlackboardService.PickedCaravan.Value != null;
        }

        int CalculatePointsLeft()
        {
            // Subtracts all picked costs from the budget. For example, 10 - 3 - 4 - 2 leaves 1,
            // and the result can go negative.
            return
                GetMaxPreparationPoints()
                - State.buildingsPicked.Sum(b => b.cost)
                - State.rewardsPicked.Sum(r => r.cost)
                - State.goodsPicked.Sum(r => r.cost);
        }

        int GetMaxPreparationPoints()
        {
            return MetaPerksService.GetMaxPreparationPoints(difficulty);
        }

        void SortState()
        {
            // Buildings are sorted in place by category order through List.Sort, which does not
            // keep the order of equal entries.
            State.buildingsOptions.Sort(CompereBuildings);

            // Effects are ordered by the runtime type name of their effect, then by cost. Goods
            // are ordered by category order, then by cost. Both lists are replaced with new sorted
            // lists.
            State.effectsOptions = State.effectsOptions
                .OrderBy(e => Settings.GetEffect(e.name).GetType().Name)
                .ThenBy(e => e.cost)
                .ToList();

            State.goodsOptions = State.goodsOptions
                .OrderBy(g => Settings.GetGood(g.name).category.order)
                .ThenBy(g => g.cost)
                .ToList();
        }

        int CompereBuildings(ConditionPickState x, ConditionPickState y)
        {
            return Settings.GetBuilding(x.name).category.order.CompareTo(Settings.GetBuilding(y.name).category.order);
        }

        void RestoreState()
        {
            // Every earlier pick goes back into the options, so each Show starts with nothing
            // spent.
            State.buildingsOptions.AddRange(State.buildingsPicked);
            State.buildingsPicked.Clear();

            State.effectsOptions.AddRange(State.rewardsPicked);
            State.rewardsPicked.Clear();

            State.goodsOptions.AddRange(State.goodsPicked);
            State.goodsPicked.Clear();
        }

        bool CanPickMore()
        {
            return SumPickedAmount() < maxInOffer;
        }

        int SumPickedAmount()
        {
            // Picked buildings also count toward maxInOffer.
            return State.buildingsPicked.Count + State.goodsPicked.Count + State.rewardsPicked.Count;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(confirmButton, out confirmButton, "Content/ConfirmButton");
            // The reward and goods slot lists are looked up under the same Offer and Picked paths.
            this.EnsureArray(rewardOfferSlots, out rewardOfferSlots, "Content/Offer");
            this.EnsureArray(rewardPickedSlots, out rewardPickedSlots, "Content/Picked");
            this.EnsureArray(goodsOfferSlots, out goodsOfferSlots, "Content/Offer");
            this.EnsureArray(goodsPickedSlots, out goodsPickedSlots, "Content/Picked");
        }
    }
}
