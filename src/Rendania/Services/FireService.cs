using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.Effects;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The sacrifices of the hearths: while a hearth burns, the goods of each of its sacrifices burn in its fire once a
    // sacrifice time, as many times as the sacrifice has stacks (each stack gives the sacrifice's effect once). A
    // sacrifice loses its stacks when its goods run out or the effects block sacrifices, and those over the allowed.
    public class FireService : GameService, IFireService
    {
        IEnumerable<Hearth> Hearths => Serviceable.BuildingsService.Hearths.Values;

        protected override IService[] GetDependencies() => new IService[] { Serviceable.BuildingsService };

        protected override UniTask OnLoading()
        {
            Serviceable.RXService.EveryUpdate()
                .Subscribe(_ => UpdateSacrifices())
                .AddTo(destroyDisposables);

            // Once blocked, every stack of every hearth drops to zero and its effects are removed.
            // Unblocking later does not give the stacks back.
            Serviceable.EffectsService.IsHearthSacrificeBlocked
                .Where(isBlocked => isBlocked)
                .Subscribe(_ => LimitStacks(_ => 0))
                .AddTo(destroyDisposables);

            // This only cuts stacks down to the new maximum and never raises them.
            Serviceable.EffectsService.OnSacrificeStacksChanged
                .Subscribe(_ => LimitStacks(Serviceable.EffectsService.GetMaxStacksFor))
                .AddTo(destroyDisposables);

            return base.OnLoading();
        }

        void UpdateSacrifices()
        {
            // A hearth that is out or has no sacrifice enabled keeps its progress where it
            // stopped; the progress is not reset.
            foreach (var hearth in Hearths.Where(h => h.IsFireOn() && h.IsAnySacrificeEffectEnabled()))
                UpdateSacrifices(hearth);
        }

        void UpdateSacrifices(Hearth hearth)
        {
            // The rate multiplies the sacrifice time, so a larger rate means a longer wait. With
            // sacrificeTime 10 and rate 2, a sacrifice needs 20 seconds of scaled game time.
            hearth.state.sacrificeProgress += Serviceable.GameTimeService.DeltaTime
                / (hearth.model.sacrificeTime * Serviceable.EffectsService.GetHearthSacraficeRate());

            if (hearth.state.sacrificeProgress < 1f)
                return;

            // Progress is set to zero rather than reduced by 1, so any overshoot is dropped and a
            // hearth sacrifices at most once per frame.
            hearth.state.sacrificeProgress = 0f;
            foreach (var recipe in hearth.model.sacrificeRecipes.Where(r => GetStacks(hearth, r) > 0))
                Sacrifice(hearth, recipe);
        }

        void Sacrifice(Hearth hearth, HearthSacrificeRecipe recipe)
        {
            // The cost scales with the stacks: a recipe of 2 goods at 3 stacks takes 6 at once.
            var goods = recipe.goods.ToGood() * GetStacks(hearth, recipe);
            // All or nothing: when the main storage lacks the full amount, nothing is taken and
            // the sacrifice loses all its stacks.
            if (!Serviceable.StorageService.Main.IsAvailable(goods))
            {
                SetStacks(hearth, recipe, 0);
                return;
            }

            Serviceable.StorageService.Main.Remove(goods);
            Serviceable.GameBlackboardService.OnGoodSacraficed.OnNext(goods);
        }

        void LimitStacks(Func<HearthSacrificeRecipe, int> maxStacks)
        {
            foreach (var hearth in Hearths)
            foreach (var recipe in hearth.model.sacrificeRecipes)
                SetStacks(hearth, recipe, Mathf.Min(GetStacks(hearth, recipe), maxStacks(recipe)));
        }

        /// <summary>
        /// Zero for a recipe never stacked. The key is the effect's name, so recipes sharing an
        /// effect share their stacks.
        /// </summary>
        public int GetStacks(Hearth hearth, HearthSacrificeRecipe recipe) =>
            hearth.state.sacrificeStacks.GetValueOrDefault(recipe.effect.Name);

        // as many as the recipe and the effects allow; none while the effects block sacrifices
        public int GetMaxStacks(HearthSacrificeRecipe recipe) =>
            Serviceable.EffectsService.IsHearthSacrificeBlocked.Value
                ? 0
                : Serviceable.EffectsService.GetMaxStacksFor(recipe);

        // each stack added gives the sacrifice's effect once more, each one taken away removes it once
        public void SetStacks(Hearth hearth, HearthSacrificeRecipe recipe, int stacks)
        {
            // At most one of the two loops runs, because the stored count only changes after both.
            for (int i = GetStacks(hearth, recipe); i < stacks; i++)
                recipe.effect.Apply(EffectContextType.Building, hearth.Id);

            for (int i = stacks; i < GetStacks(hearth, recipe); i++)
                recipe.effect.Remove(EffectContextType.Building, hearth.Id);

            hearth.state.sacrificeStacks[recipe.effect.Name] = stacks;
        }
    }
}
