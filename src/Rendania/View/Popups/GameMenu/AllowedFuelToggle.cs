/*
 * Shows one good as a toggle that adds or removes its name from the client preference set
 * FuelAllowedByDefault; SetUp stores the good, fills the label and toggle from that set, then
 * shows the row.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.View.Popups.GameMenu
{
    public class AllowedFuelToggle : MB
    {
        [SerializeField] private ToggleButton toggle;
        [SerializeField] private TMP_Text label;
        private GoodModel good;

        public void SetUp(GoodModel good)
        {
            this.good = good;
            SetUpLabel();
            SetUpToggle();
            SetActive(true);
        }

        private void SetUpToggle()
        {
            toggle.SetUp(IsAllowed(), OnUserInput);
        }

        private void SetUpLabel()
        {
            label.text = GetText("MenuUI_Options_Game_AllowFuelByDefault_Header", good.displayName);
        }

        /// <summary>
        /// The new state comes from the stored set, not from isOn: a good already in the set is
        /// removed, otherwise it is added, so this path never adds the same name twice.
        /// </summary>
        private void OnUserInput(bool isOn)
        {
            if (IsAllowed())
            {
                MB.ClientPrefsService.FuelAllowedByDefault.Remove(good.Name);
            }
            else
            {
                MB.ClientPrefsService.FuelAllowedByDefault.Add(good.Name);
            }
        }

        private bool IsAllowed()
        {
            return MB.ClientPrefsService.FuelAllowedByDefault.Contains(good.Name);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(toggle, out toggle, "Toggle");
            this.EnsureComponent(label, out label, "Label");
        }
    }
}
