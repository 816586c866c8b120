using System;
using Rendania.Buildings.UI;
using Rendania.View.HUD;
using Rendania.View.HUD.Cornerstones;
using Rendania.View.HUD.Perks;
using Rendania.View.HUD.SeasonConditions;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of effects, cornerstones, seasons, hostility, blight and rainpunk (issue 15).
        static readonly (string path, Type[] components)[] GameEffects =
        {
            O("GameController/hud/SeasonRewards", typeof(SeasonRewardsButton)),
            O("GameController/hud/Perks", typeof(PerksHUD)),
            O("GameController/hud/Hostility", typeof(HostilityHUD)),
            O("GameController/hud/SeasonEffects", typeof(SeasonEffectsInitialPanel)),
            O("GameController/hud/Panels/BlightPost", typeof(BlightPostPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Hydrant", typeof(HydrantPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Extractor", typeof(ExtractorPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Rainpunk", typeof(RainpunkPanel)),
            O("GameController/hud/Rainpunk", typeof(RainpunkHUD)),
            O("Popups/SeasonRewards", typeof(SeasonRewardsPopup)),
            O("Tooltips/Perk", typeof(PerkTooltip)),
        };

        static readonly string[] GameEffectsInactive = new string[0];
    }
}
