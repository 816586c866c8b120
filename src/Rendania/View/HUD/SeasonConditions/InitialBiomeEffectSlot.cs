/*
 * Shows one initial biome effect through a NamedRewardSlot, with a marker for effects never seen
 * before. The marker is decided before the effect's name is recorded in the played effects list,
 * so it appears only on the first SetUp for each name; later calls find the name and hide the
 * marker.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.View.HUD.SeasonConditions
{
    public class InitialBiomeEffectSlot : GameMB
    {
        [SerializeField] NamedRewardSlot slot;
        [SerializeField] GameObject marker;

        private EffectModel effect;

        public void SetUp(EffectModel effect, bool isPositive)
        {
            this.effect = effect;
            slot.SetUp(effect, isPositive);
            marker.SetActive(!WasEverPlayed());
            SaveEffectAsPlayed();
            SetActive(true);
        }

        private bool WasEverPlayed() => MetaStateService.Gameplay.playedWorldEffects.Contains(effect.Name);

        private void SaveEffectAsPlayed()
        {
            // The guard keeps a name from being added twice.
            if (WasEverPlayed())
                return;
            MetaStateService.Gameplay.playedWorldEffects.Add(effect.Name);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(slot, out slot);
            EnsureComponent(marker, out marker, "Marker");
        }
    }
}
