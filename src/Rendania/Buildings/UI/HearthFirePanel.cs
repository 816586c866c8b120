/*
 * Shows a hearth's remaining burn time as a fill bar, plus the last fuel used. Both are refreshed
 * every frame from the hearth passed to SetUp.
 */
using Rendania.View.HUD;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public class HearthFirePanel : GameMB
    {
        [SerializeField] private Image fireBar;
        [SerializeField] private GoodSlot fuelSlot;

        /// <summary>
        /// SetUp must assign this before the first frame, since Update reads it every frame.
        /// </summary>
        private Hearth hearth;

        public void SetUp(Hearth hearth)
        {
            this.hearth = hearth;
        }

        private void Update()
        {
            UpdateFireBar();
            UpdateFuelSlot();
        }

        private void UpdateFireBar()
        {
            // The fill is a fraction of the maximum: 30 seconds left out of 60 fills half the bar.
            fireBar.fillAmount = hearth.state.burningTimeLeft / hearth.model.maxBurningTime;
        }

        private void UpdateFuelSlot()
        {
            // With no last fuel the slot is hidden; otherwise the slot is set up with that fuel.
            if (hearth.state.lastFuel.IsNone())
            {
                fuelSlot.SetActive(false);
            }
            else
            {
                fuelSlot.SetUp(hearth.state.lastFuel);
            }
        }

        #region Editor

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(fireBar, out fireBar, "FireProgressBar/ProgressImage");
            this.EnsureComponent(fuelSlot, out fuelSlot, "FuelSlot");
        }

        #endregion
    }
}
