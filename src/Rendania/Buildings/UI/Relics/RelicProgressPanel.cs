/*
 * Draws a relic's investigation requirements and progress: goods to deliver, working effects,
 * order objectives, a progress bar and the time left. SetUp fills everything once. Update then
 * redraws goods, progress, effects and time every frame, so the goods switch from pickable to
 * locked as soon as the investigation starts. Order objectives are filled only in SetUp. A good
 * chosen by the player is written straight into the relic's State.pickedGoods. The resizer sets
 * height, side offsets and section visibility from model flags alone.
 */
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.View.HUD;
using Rendania.View.HUD.Orders;
using Rendania.WorldMap;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Relics
{
    public class RelicProgressPanel : GameMB
    {
        [SerializeField] Slider progressBar;
        [SerializeField] TMP_Text progressText;
        [SerializeField] TMP_Text mainWorkingTimeText;
        [SerializeField] RelicProgressPanelResizer resizer;

        [SerializeField] List<GoodsSetSlot> goodsSlots;
        [SerializeField] List<ObjectiveSlot> objectives;
        [SerializeField] List<RelicWorkingEffectSlot> workingEffects;

        private RelicState State => relic.state;
        private RelicModel Model => relic.model;

        /// <summary>
        /// Holds the names of the currently picked goods across all sets. The same set instance
        /// goes to each goods slot and is kept in sync by OnGoodChanged.
        /// </summary>
        private readonly HashSet<string> pickedGoods = new();
        private Relic relic;

        public void SetUp(Relic relic)
        {
            this.relic = relic;
            SetUpCached();
            SetUpGoods();
            SetUpWorkingEffects();
            SetUpOrder();
            SetUpProgress();
            SetUpTimeText();
            SetUpSize();
            SetActive(true);
        }

        private void SetUpCached()
        {
            pickedGoods.Clear();
            int i = 0;
            foreach (GoodsSet Set in relic.Difficulty.RequriedGoods)
                pickedGoods.Add(GetCurrentGoodFor(i++, Set).name);
        }

        private void SetUpGoods()
        {
            if (relic.IsInvestigationStarted())
                SetUpLocked();
            else
                SetUpActive();
        }

        /// <summary>
        /// All three uses of i in one call see the same value, because i++ is evaluated last and
        /// passes its value before incrementing. HideRest then hides any slots beyond the number of
        /// sets.
        /// </summary>
        private void SetUpActive()
        {
            int i = 0;
            foreach (GoodsSet Set in relic.Difficulty.RequriedGoods)
                this.GetOrCreate(goodsSlots, i).SetUpActive(Set, GetCurrentGoodFor(i, Set), i++, pickedGoods, OnGoodChanged);
            this.HideRest(goodsSlots, i);
        }

        /// <summary>
        /// Once the investigation has started, each slot is built from the picked good's delivered
        /// amount in State.deliveredGoods and from the amount that good's entry in the set
        /// requires.
        /// </summary>
        private void SetUpLocked()
        {
            int i = 0;
            foreach (GoodsSet Set in relic.Difficulty.RequriedGoods)
            {
                var goodFor = Set.goods[State.pickedGoods[i]];
                this.GetOrCreate(goodsSlots, i).SetUpLocked(new(goodFor.Name, State.deliveredGoods.GetAmount(goodFor.Name)), goodFor.amount);
                i++;
            }
            this.HideRest(goodsSlots, i);
        }

        private void SetUpProgress()
        {
            progressBar.value = State.workProgress;
            progressText.text = $"{State.workProgress.RoundToPerc()}{MB.TextsService.GetPercentageSign()}";
        }
        /// <summary>
        /// Remaining time is the work time for the current worker count, or the full work time when
        /// nobody works, scaled by the unfinished share. For example, 200 s with workProgress 0.25
        /// gives 150 s.
        /// </summary>
        private void SetUpTimeText()
        {
            float time = (relic.CountWorkers() > 0 ? relic.GetWorkTime(relic.CountWorkers()) : relic.GetFullWorkTime()) * (1f - relic.state.workProgress);
            mainWorkingTimeText.text = GetText("GameUI_RelicPanel_Requirements_TimeHeader", MB.RichTextService.GetMinSecTimer(time));
        }

        private void SetUpSize()
        {
            resizer.SetUp(relic);
        }

        private void Update()
        {
            SetUpGoods();
            SetUpProgress();
            SetUpWorkingEffects();
            SetUpTimeText();
        }

        private Good GetCurrentGoodFor(int index, GoodsSet set) => set.goods[State.pickedGoods[index]].ToGood();
        private GoodRef GetCurrentGoodFor(int setIndex) => relic.Difficulty.RequriedGoods[setIndex].goods[State.pickedGoods[setIndex]];
        /// <summary>
        /// The order of these steps matters. The old name is removed while State.pickedGoods still
        /// points at it, then the index is replaced and the new good's name is added.
        /// </summary>
        private void OnGoodChanged(int setIndex, int goodIndex)
        {
            pickedGoods.Remove(GetCurrentGoodFor(setIndex).Name);
            State.pickedGoods[setIndex] = goodIndex;
            pickedGoods.Add(GetCurrentGoodFor(setIndex).Name);
        }

        private void SetUpWorkingEffects()
        {
            int i = 0;
            // A working effect is drawn as active only after the investigation has started and
            // before it has finished.
            foreach (EffectModel Effect in relic.Difficulty.workingEffects)
                this.GetOrCreate(workingEffects, i++).SetUp(Effect, relic.IsInvestigationStarted() && !relic.IsInvestigationFinished());
            this.HideRest(workingEffects, i);
        }

        private void SetUpOrder()
        {
            // Relics without an order leave the objective slots untouched, and the resizer hides
            // the order section for them.
            if (!Model.hasOrder) return;

            int i = 0;
            // Each logic is paired by position with the objective of the same index in
            // State.order.objectives.
            foreach (OrderLogic Logic in Model.orderModel.GetLogics(State.order))
                this.GetOrCreate(objectives, i).SetUp(Logic, State.order.objectives[i++]);
            this.HideRest(objectives, i);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(resizer, out resizer);
            this.EnsureComponent(progressBar, out progressBar, path: "ProgressBar");
            this.EnsureComponent(progressText, out progressText, path: "ProgressBar/ProgressText");
            this.EnsureComponent(mainWorkingTimeText, out mainWorkingTimeText, path: "Time");
            this.EnsureArray(goodsSlots, out goodsSlots);
            this.EnsureArray(objectives, out objectives);
            this.EnsureArray(workingEffects, out workingEffects);
        }
    }

    public class RelicProgressPanelResizer : GameMB
    {
        [Header("Positions")]
        [SerializeField] float longOffset = 220;
        [SerializeField] float shortOffset = 10;

        [Header("Height")]
        [SerializeField] float bothHeight = 210;
        [SerializeField] float withoutBarHeight = 180;
        [SerializeField] float barSoloHeight = 180;

        [SerializeField] RectTransform rect;
        [SerializeField] RectTransform goodsRect;
        [SerializeField] RectTransform effectsRect;
        [SerializeField] RectTransform ordersRect;
        [SerializeField] RectTransform progressBar;

        private readonly List<RectTransform> panelsCache = new(3);
        private Relic relic;

        private RelicState State => relic.state;
        private RelicModel Model => relic.model;

        public void SetUp(Relic relic)
        {
            this.relic = relic;
            SetUpHeight();
            SetUpOffsets();
            SetUpElements();
        }

        private void SetUpElements()
        {
            goodsRect.SetActive(Model.requrieGoods);
            effectsRect.SetActive(Model.HasWorkingEffects);
            ordersRect.SetActive(Model.hasOrder);
            progressBar.SetActive(Model.hasWorkingTime);
        }

        private void SetUpHeight()
        {
            rect.SetHeight(GetHeight());
        }

        /// <summary>
        /// Active panels sit side by side. A single panel gets shortOffset on both sides. With two
        /// or more, the first gets shortOffset on the left and longOffset on the right, and the
        /// second the reverse. A third panel keeps its existing offsets.
        /// </summary>
        private void SetUpOffsets()
        {
            List<RectTransform> acitve = GetActivePanels();
            var multiple = panelsCache.Count > 1;
            if (acitve.Count == 0) return;

            acitve[0].SetLeft(shortOffset);
            acitve[0].SetRight(multiple ? longOffset : shortOffset);

            if (acitve.Count == 1) return;

            acitve[1].SetLeft(longOffset);
            acitve[1].SetRight(shortOffset);
        }

        /// <summary>
        /// Panels are listed in the fixed order goods, order, effects, which decides which one
        /// takes the left position. The cached list is reused and cleared on each call.
        /// </summary>
        private List<RectTransform> GetActivePanels()
        {
            panelsCache.Clear();
            if (Model.requrieGoods) panelsCache.Add(goodsRect);
            if (Model.hasOrder) panelsCache.Add(ordersRect);
            if (Model.HasWorkingEffects) panelsCache.Add(effectsRect);
            return panelsCache;
        }

        /// <summary>
        /// The checks run in order. A model with no goods, order or effects gets barSoloHeight
        /// whatever its working time. Otherwise a model without working time gets withoutBarHeight,
        /// and all others get bothHeight.
        /// </summary>
        private float GetHeight()
        {
            if (!Model.hasOrder && !Model.HasWorkingEffects && !Model.requrieGoods)
                return barSoloHeight;
            if (!Model.hasWorkingTime)
                return withoutBarHeight;
            return bothHeight;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            this.EnsureComponent(goodsRect, out goodsRect, path: "Slots");
            this.EnsureComponent(effectsRect, out effectsRect, path: "Effects");
            this.EnsureComponent(ordersRect, out ordersRect, path: "Order");
            this.EnsureComponent(progressBar, out progressBar, path: "ProgressBar");
        }
    }
}
