/*
 * Tooltip version of the biome resource conditions: it fills tree and deposit goods slots and a
 * soil line, then animates itself in at a target rect. Content is rebuilt on every Show call,
 * before AnimateShow, so each appearance reflects the current biome. Slots past the filled count
 * are passed to HideRest.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Conditions
{
    public class ResourcesConditionsTooltip : Tooltip
    {
        [SerializeField] TMP_Text soilText;
        [SerializeField] List<WorldMap.UI.WorldFieldResourceSlot> depositsSlots;
        [SerializeField] List<WorldMap.UI.WorldFieldResourceSlot> treesSlots;

        /// <summary>
        /// Meant to be called each time the tooltip opens; target and settings are passed straight
        /// to AnimateShow after the fill.
        /// </summary>
        public void Show(RectTransform target, TooltipSettings settings)
        {
            SetUpTrees();
            SetUpResources();
            SetUpGrass();
            AnimateShow(target, settings);
        }

        private void SetUpResources()
        {
            var i = 0;
            foreach (var d in Biome.GetDepositsGoods())
                this.GetOrCreate(depositsSlots, i++).SetUp(d);
            this.HideRest(depositsSlots, i);
        }

        private void SetUpTrees()
        {
            var i = 0;
            foreach (var t in Biome.GetTreesGoods())
                this.GetOrCreate(treesSlots, i++).SetUp(t);
            this.HideRest(treesSlots, i);
        }

        private void SetUpGrass()
        {
            soilText.SetText(GetGrassText());
        }

        /// <summary>
        /// Same rule as the conditions HUD: the None text when there is no grass on the map,
        /// otherwise the soil grade.
        /// </summary>
        private string GetGrassText() => FitnessService.NoGrassOnMap() ? GetText(Texts.None) : Biome.soilGrade.Text;


        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(soilText, out soilText, "Soil/Text");
            this.EnsureArray(treesSlots, out treesSlots, "Trees");
            this.EnsureArray(depositsSlots, out depositsSlots, "Deposits");
        }
    }
}
