/*
 * Binds one effect model to a wiki list slot. SetUp stores the effect and callback, activates the
 * slot, writes the display name, and calls SetUpSlot and SetAsLast. The overrides supply the
 * effect's icon and its unlock state and level from MetaConditionsService.
 */
using System;
using Rendania.Model;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiEffectSlot : WikiSlot
    {
        public EffectModel Effect => effect;

        EffectModel effect;
        Action<WikiEffectSlot> callback;

        public void SetUp(EffectModel effect, Action<WikiEffectSlot> callback)
        {
            this.effect = effect;
            this.callback = callback;

            SetActive(true);
            SetUpText(effect.DisplayName);
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() => effect.GetIcon();

        protected override bool IsUnlocked() => MetaConditionsService.IsUnlocked(effect);

        protected override int GetUnlockLevel() => MetaConditionsService.GetUnlockLevel(effect);

        /// <summary>
        /// Hands the slot itself back, so the panel can read Effect from it.
        /// </summary>
        protected override void OnClick() => callback(this);
    }
}
