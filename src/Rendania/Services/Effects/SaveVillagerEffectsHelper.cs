/*
 * Lets the village pay goods to keep a villager it would otherwise lose. CanSaveVillager and
 * GetSaveEffect walk the same list of active effect names in the same order and pick the first one
 * whose price main storage can cover. SaveVillager takes that price out of storage and publishes
 * an info alert that names the effect, the cost and the reason, and points at the villager's last
 * workplace. Check CanSaveVillager first, because SaveVillager throws when no effect is
 * affordable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model.Effects;
using Rendania.Services;

namespace Rendania.Services.Effects
{
    public class SaveVillagerEffectsHelper : Serviceable
    {
        /// <summary>
        /// Read from game state on every call, so effects added or removed elsewhere take effect at
        /// once. List order decides which effect pays when several are affordable.
        /// </summary>
        private List<string> activeEffects => StateService.Effects.saveVillagersForGoodsEffects;

        public bool CanSaveVillager()
        {
            foreach (string name in activeEffects) {
                var effect = GetEffect(name);
                if (StorageService.Main.IsAvailable(effect.price))
                    return true;
            }
            return false;
        }
        
        public void SaveVillager(Villager villager, VillagerLossType lossType, string reasonKey)
        {
            // Uses the same first-affordable choice as CanSaveVillager, so the effect that passed
            // the check is the one charged.
            var effect = GetSaveEffect();
            StorageService.Main.Remove(effect.price.ToGood());
            PublishNews(effect, villager, lossType, reasonKey);
        }

        private void PublishNews(SaveVillagerForGoodsEffectModel effect, Villager villager, VillagerLossType lossType, string reasonKey)
        {
            NewsService.PublishNews(
                    GetText("Villagers_SavedAlert_Header", effect.DisplayName),
                    GetText("Villagers_SavedAlert_Description", effect.price.GetNameWithIcon(), effect.price.amount, GetText(reasonKey)),
                    Monitors.AlertSeverity.Info,
                    Settings.monitorsConfig.villagerSavedIcon,
                    FindWorkplace(villager)
            );
        }

        private Building FindWorkplace(Villager villager)
        {
            // When the villager's last work id is not in the buildings map, null is passed on to
            // the news as the target.
            if (!BuildingsService.Buildings.ContainsKey(villager.state.lastWorkId))
                return null;
            return BuildingsService.Buildings[villager.state.lastWorkId];
        }
        
        private SaveVillagerForGoodsEffectModel GetSaveEffect()
        {
            foreach (string name in activeEffects) {
                var effect = GetEffect(name);
                if (StorageService.Main.IsAvailable(effect.price))
                    return effect;
            }
            throw new Exception("Can't afford to pay for any save effect!");
        }
        
        private SaveVillagerForGoodsEffectModel GetEffect(string name) 
        {
            // The cast uses as, so a name that resolves to another effect type yields null here.
            return Settings.GetEffect(name) as SaveVillagerForGoodsEffectModel;
        }
    }
}
