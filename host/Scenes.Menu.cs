using System;
using Rendania.View;
using Rendania.View.Menu;
using Rendania.View.Menu.Update;
using Rendania.View.Popups.GameMenu;
using Rendania.View.SaveSupport;
using Rendania.View.UI.Platforms;
using Rendania.Voting;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        static readonly (string path, Type[] components)[] Menu =
        {
            O("Menu", typeof(LanguageMenuReloader)),
            O("Menu/Update", typeof(UpdatePanel)),
            O("Menu/Version", typeof(VersionText), typeof(TextScaler)),
            O("Menu/Continue", typeof(LoadGameButton)),
            O("Menu/NewGame", typeof(NewGameButton)),
            O("Menu/Options", typeof(OptionsButton)),
            O("Menu/Options/popup/content/KeyBindings", typeof(KeyBindingsPanel)),
            O("Menu/Roadmap", typeof(RoadmapButton)),
            O("Menu/Wishlist", typeof(WishlistButton)),
            O("Menu/Quit", typeof(QuitAppButton)),
            O("Menu/Profiles", typeof(ProfilesPanel)),
            O("Menu/Voting", typeof(VotingPanel)),
            O("Popups/ProfilesPopup", typeof(ProfilesPopup)),
            O("Popups/RoadmapPopup", typeof(RoadmapPopup)),
            O("Popups/VotingPopup", typeof(VotingPopup)),
            O("Popups/EarlyAccessPopup", typeof(EarlyAccessPopup)),
            O("Popups/EarlyAccessEventPopup", typeof(EarlyAccessEventPopup)),
            O("Popups/DecisionPopup", typeof(DecisionPopup)),
            O("Popups/SaveCorruptionPopup", typeof(SaveCorruptionPopup)),
            O("Popups/MetaSaveSupportPopup", typeof(MetaSaveSupportPopup)),
            O("Popups/WorldSaveSupportPopup", typeof(WorldSaveSupportPopup)),
            O("Popups/GameSaveSupportPopup", typeof(GameSaveSupportPopup)),
        };

        static readonly string[] MenuInactive = new string[0];
    }
}
