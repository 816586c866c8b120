/*
 * One choosable rewards set, with a label, its effect slots, a checkmark and a button that passes
 * this slot to the click handler. SetUpActive makes it clickable and stores the handler.
 * SetUpPicked shows the same content with the button off. Both clear the checkmark and leave Pick
 * to the owning panel.
 */
using Rendania.Model;
using Rendania.View.HUD;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Relics
{
    public class RelicRewardsSetSlot : MB
    {
        [SerializeField] Button button;
        [SerializeField] TMP_Text label;
        [SerializeField] Image blend;
        [SerializeField] GameObject checkmark;
        [SerializeField] List<EffectSlot> slots;

        private Action<RelicRewardsSetSlot> onClick;

        private void Start()
        {
            button.onClick.AddListener(OnClick);
        }

        public void SetUpActive(EffectsSet set, IEnumerable<EffectModel> effects, Action<RelicRewardsSetSlot> onClick)
        {
            this.onClick = onClick;
            SetUpEffects(slots, effects);
            SwitchButton(true);
            SetUpLabel(set.label);
            Unpick();
            SetActive(true);
        }

        public void SetUpPicked(EffectsSet set, IEnumerable<EffectModel> effects)
        {
            SetUpEffects(slots, effects);
            SwitchButton(false);
            SetUpLabel(set.label);
            Unpick();
            SetActive(true);
        }

        /// <summary>
        /// The blend image catches raycasts only while the button is on, and its sibling position
        /// is moved when the button is off.
        /// </summary>
        private void SwitchButton(bool isOn)
        {
            button.interactable = isOn;
            blend.transform.MoveSibling(!isOn);
            blend.raycastTarget = isOn;
        }

        public void Pick()
        {
            checkmark.SetActive(true);
        }

        public void Unpick()
        {
            checkmark.SetActive(false);
        }

        private void SetUpLabel(LabelModel model)
        {
            label.text = model.ToString();
        }

        /// <summary>
        /// onClick is assigned only in SetUpActive, and a slot built only through SetUpPicked keeps
        /// its button non-interactable.
        /// </summary>
        private void OnClick()
        {
            onClick(this);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(blend, out blend, "BG");
            this.EnsureComponent(label, out label, "Label");
            EnsureComponent(checkmark, out checkmark, "Toggle/BG/Checkmark");
            this.EnsureArray(slots, out slots);
        }
    }
}
