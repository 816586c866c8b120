/*
 * Plan overlay for placing a mine. When shown, it marks every map field that has available ore, an
 * empty construction grid and ore the mine can gather, and unmarks the rest. It also asks the ore
 * service to highlight ore for this mine, and hiding asks it to remove that highlight.
 */
using Rendania.Model;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using UnityEngine;

namespace Rendania.Buildings
{
    public class MinePlanOverlay : BuildingPlanOverlay
    {
        [SerializeField]
        private Color initialColor = new Color(1f, 0.75f, 0f, 1f);

        private Mine mine;

        public void Show(Mine mine)
        {
            this.mine = mine;
            SetUp(mine);
            HighlightInitialFields();
            HighlightOre();
        }

        private void HighlightInitialFields()
        {
            foreach (Field field in GameMB.MapService.Fields.objects)
            {
                if (IsCorrectFreeOre(field))
                {
                    field.Mark(initialColor);
                }
                else
                {
                    field.UnMark();
                }
            }
        }

        /// <summary>
        /// A field the plan leaves goes back to its initial mark if it still qualifies, instead of
        /// staying unmarked.
        /// </summary>
        protected override void HideLastFrameTile(int x, int y)
        {
            if (!IsCorrectFreeOre(x, y))
            {
                GetField(x, y).UnMark();
                return;
            }

            RestoreInitialHighlight(x, y);
        }

        private void RestoreInitialHighlight(int x, int y)
        {
            GetField(x, y).Mark(initialColor);
        }

        private bool IsCorrectFreeOre(int x, int y) => IsCorrectFreeOre(GetField(x, y));

        /// <summary>
        /// Short-circuiting keeps GetOre from being called on fields without available ore; this
        /// relies on mine having been set by Show.
        /// </summary>
        private bool IsCorrectFreeOre(Field field)
            => GameMB.OreService.HasAvailableOre(field.Pos)
                && GameMB.ConstructionService.IsGridEmpty(field.X, field.Y)
                && mine.CanGather(GameMB.OreService.GetOre(field.Pos).Model);

        protected override void OnHide()
        {
            UnhiglightOre();
        }

        private void HighlightOre() => GameMB.OreService.OnHighlightRequested.OnNext(mine);
        private void UnhiglightOre() => GameMB.OreService.OnUnhiglightRequested.OnNext(mine);
    }
}
