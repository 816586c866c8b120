/*
 * Shows one meta currency the altar can spend, with its icon, the amount held and a checkmark for
 * whether the altar may use it. A click changes that permission through AltarService.Switch and
 * redraws only the checkmark. The amount is read once, in SetUp.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Altar
{
    public class AltarMetaCurrencySlot : GameMB
    {
        [SerializeField] Button button;
        [SerializeField] TMP_Text counter;
        [SerializeField] Image icon;
        [SerializeField] Image checkmark;

        private MetaCurrencyModel model;

        private void Start()
        {
            button.AddCallback(OnClick);
        }

        public void SetUp(MetaCurrencyModel model)
        {
            this.model = model;
            SetUpIcon();
            SetUpCounter();
            SetUpArrow();
            SetActive(true);
        }

        private void SetUpIcon()
        {
            icon.sprite = model.Icon;
        }

        private void SetUpCounter()
        {
            counter.text = MB.MetaEconomyService.GetAmount(model.Name).ToString();
        }

        /// <summary>
        /// The checkmark mirrors AltarService.IsAllowed rather than a local flag, so it reflects
        /// the result of Switch.
        /// </summary>
        private void SetUpArrow()
        {
            checkmark.SetActive(AltarService.IsAllowed(model));
        }

        private void OnClick()
        {
            AltarService.Switch(model);
            SetUpArrow();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(counter, out counter, "Counter/Text");
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(checkmark, out checkmark, "Checkmark BG/Checkmark");
        }
    }
}
