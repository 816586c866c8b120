using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    /// <summary>
    /// An effect slot with the effect's name beside it.
    /// </summary>
    public class NamedRewardSlot : MB
    {
        [SerializeField] private EffectSlot slot;
        [SerializeField] private TMP_Text nameText;

        public void SetUp(EffectModel effect, bool isPositive)
        {
            // The sign flag is passed straight to the effect slot. The name comes from the effect
            // itself.
            slot.SetUp(effect, isPositive);
            nameText.text = effect.DisplayName;
            SetActive(true);
        }
    }
}
