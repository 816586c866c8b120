using System;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Cornerstones
{
    /// An option of the season rewards' pick: the effect (its slot shows its description), its name, and the button that picks it.
    public class SeasonRewardSlot : GameMB
    {
        [SerializeField] EffectSlot effectSlot;
        [SerializeField] TMP_Text nameText;
        [SerializeField] Button button;

        EffectModel model;
        Action<EffectModel> onPicked;

        /// <summary>
        /// The picked model is read at click time, so calling SetUp again repoints a reused slot.
        /// </summary>
        void Start() => button.AddCallback(() => onPicked(model));

        public void SetUp(EffectModel model, bool canPick, Action<EffectModel> onPicked)
        {
            this.model = model;
            this.onPicked = onPicked;
            effectSlot.SetUp(model);
            nameText.text = model.DisplayName;
            // An option that can't be picked stays visible, with only its button disabled.
            button.interactable = canPick;
            SetActive(true);
        }
    }
}
