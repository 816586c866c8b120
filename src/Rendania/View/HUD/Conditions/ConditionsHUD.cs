/*
 * Fills a HUD panel with the current conditions: active effects from EffectsService, the biome's
 * tree goods and deposit goods, and a soil line. OnEnable runs every fill step each time the
 * object is enabled, so the panel is rebuilt from current state and then shown. While services are
 * not loaded, or any tutorial is running for the biome, it hides instead. Each list is filled by
 * index into a serialized slot list, and the final count is passed to HideRest.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.WorldMap.UI;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Conditions
{
    public class ConditionsHUD : GameMB
    {
        [SerializeField] TMP_Text soilText;
        [SerializeField] SimpleVerticalResizer resizer;
        [SerializeField] List<EffectSlot> effectsSlots;
        [SerializeField] List<WorldFieldResourceSlot> resourceSlots;
        [SerializeField] List<WorldFieldResourceSlot> foodSlots;


        /// <summary>
        /// Runs on every enable, not just once, so reopening the panel picks up conditions that
        /// changed in the meantime.
        /// </summary>
        private void OnEnable()
        {
            if (!Services.Loaded || TutorialService.IsAnyTutorial(Biome))
            {
                Hide();
                return;
            }

            SetUpEffects();
            SetUpTrees();
            SetUpResources();
            SetUpGrass();
            Show();
        }

        private void SetUpEffects()
        {
            var i = 0;
            var conditions = EffectsService.GetAllConditions();
            foreach (var eff in conditions)
                this.GetOrCreate(effectsSlots, i++).SetUp(eff, eff.isPositive);
            this.HideRest(effectsSlots, i);
            // Only the effects list drives the resizer; with three conditions it receives 3.
            resizer.Resize(i);
        }

        private void SetUpResources()
        {
            var i = 0;
            foreach (var d in Biome.GetDepositsGoods())
                this.GetOrCreate(resourceSlots, i++).SetUp(d);
            this.HideRest(resourceSlots, i);
        }

        private void SetUpTrees()
        {
            var i = 0;
            // Tree goods go into the list serialized as foodSlots.
            foreach (var t in Biome.GetTreesGoods())
                this.GetOrCreate(foodSlots, i++).SetUp(t);
            this.HideRest(foodSlots, i);
        }

        private void SetUpGrass()
        {
            soilText.SetText(GetGrassText());
        }

        /// <summary>
        /// Shows the None text when FitnessService reports no grass on the map, otherwise the
        /// biome's soil grade text.
        /// </summary>
        private string GetGrassText() => FitnessService.NoGrassOnMap() ? GetText(Texts.None) : Biome.soilGrade.Text;


        private void Show()
        {
            SetActive(true);
        }

        private void Hide()
        {
            SetActive(false);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(soilText, out soilText, "Soil/Text");
            this.EnsureArray(effectsSlots, out effectsSlots);
            this.EnsureArray(foodSlots, out foodSlots, gameObjectSuffix: "Food");
            this.EnsureArray(resourceSlots, out resourceSlots, gameObjectSuffix: "Resources");
        }
    }
}
