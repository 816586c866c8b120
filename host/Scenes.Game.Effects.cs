using System;
using Rendania.Buildings.UI;
using Rendania.View.HUD;
using Rendania.View.HUD.Cornerstones;
using Rendania.View.HUD.Perks;
using Rendania.View.HUD.SeasonConditions;
using UnityEngine;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of effects, cornerstones, seasons, hostility, blight and rainpunk.
        static readonly (string path, Type[] components)[] GameEffects =
        {
            O("GameController/hud/SeasonRewards", typeof(SeasonRewardsButton)),
            O("GameController/hud/Perks", typeof(PerksHUD)),
            O("GameController/hud/Hostility", typeof(HostilityHUD)),
            O("GameController/hud/SeasonEffects", typeof(SeasonEffectsInitialPanel), typeof(SeasonEffectsLayout)),
            O("GameController/hud/Panels/BlightPost", typeof(BlightPostPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Hydrant", typeof(HydrantPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Extractor", typeof(ExtractorPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Rainpunk", typeof(RainpunkPanel)),
            O("GameController/hud/Rainpunk", typeof(RainpunkHUD)),
            O("Popups/SeasonRewards", typeof(SeasonRewardsPopup)),
            O("Tooltips/Perk", typeof(PerkTooltip)),
        };

        /// <summary>
        /// The effects have no templates held hidden.
        /// </summary>
        static readonly string[] GameEffectsInactive = new string[0];

        /// The initial seasonal effects panel's slots each stand in their own parent in its content (the panel hides the
        /// biome effects' parent when the biome has none): the parent takes the slots' name.
        sealed class SeasonEffectsLayout : MonoBehaviour
        {
            /// <summary>
            /// Names of list fields on SeasonEffectsInitialPanel. Each new parent object is named
            /// after its list, for example "bars".
            /// </summary>
            static readonly string[] slotLists = { "simpleSlots", "conditionalSlots", "effectsSlots", "bars" };

            void EditorSetUp()
            {
                var panel = GetComponent<SeasonEffectsInitialPanel>();
                foreach (var list in slotLists)
                {
                    // Only the first element of each list is moved, so every list must be
                    // non-empty. The parent is created under the slot's old parent before the slot
                    // moves into it.
                    var slot = Field<System.Collections.IList>(panel, list)[0] as Component;
                    var parent = new GameObject(list, typeof(RectTransform)).transform;
                    parent.SetParent(slot.transform.parent, false);
                    slot.transform.SetParent(parent, false);
                }
            }
        }
    }
}
