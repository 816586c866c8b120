/*
 * Data asset for a capital building: its name, description key, logic kind, icon and the upgrades
 * that belong to it. GetDesc formats the description according to logic, and fills in a perk value
 * or the trader count where the kind needs one.
 */
using System;
using Rendania.Services;
using UnityEngine;

namespace Rendania.WorldMap
{
    [CreateAssetMenu(menuName = "Rendania/Capital/Structure")]
    public class CapitalStructureModel : SO
    {
        public enum StructureLogic
        {
            /// <summary>
            /// Unity stores this enum as its number, so renumbering a member would change what
            /// already-saved assets select.
            /// </summary>
            IndustryDistrict         = 10,
            Library         = 20,
            Provisioner     = 30,
            Temple          = 40,
            ResearchTower   = 50,
            MerchantGuild   = 60,
        }

        public Rendania.Model.LocaText displayName;
        public string        descKey;
        public StructureLogic logic;
        public Sprite         icon;
        public CapitalUpgradeModel[] upgrades;

        public string         GetDesc()
        {
            // Provisioner, Temple and MerchantGuild pass one value read from MetaStateService, and
            // the other three pass none. Any unlisted value throws NotImplementedException with
            // its name.
            switch (logic)
            {
                case StructureLogic.IndustryDistrict:
                    return GetText(descKey);
            case StructureLogic.Library:
                    return GetText(descKey);
            case StructureLogic.Provisioner:
                    return GetText(descKey, MetaStateService.Perks.bonusPreparationPoints);
            case StructureLogic.Temple:
                    return GetText(descKey, MetaStateService.Perks.bonusSeasonRewardsAmount);
                case StructureLogic.ResearchTower:
                    return GetText(descKey);
                case StructureLogic.MerchantGuild:
                    return GetText(descKey, MetaStateService.Content.traders.Count);
                default:
                    throw new NotImplementedException(logic.ToString());
            }
        }
    }
}
