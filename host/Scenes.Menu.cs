/*
 * Lists the Menu scene's objects, each a path with its component types, which Scenes.Build creates
 * in order. Build resolves each parent path with Scenes.Find, so in-between objects such as
 * Options/popup/content are made blank when a child names them. MenuValues is the last entry: it
 * reaches components through the same Find and sets their fields by reflection, so every path it
 * names must already have been built.
 */
using System;
using System.Linq;
using System.Reflection;
using Rendania.View;
using Rendania.View.Menu;
using Rendania.View.Menu.Update;
using Rendania.View.Popups.GameMenu;
using Rendania.View.SaveSupport;
using Rendania.View.Twitch;
using Rendania.View.UI.Platforms;
using Rendania.Voting;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Order matters: an entry's parent should be an entry above it, or Find makes a blank
        /// object there.
        /// </summary>
        static readonly (string path, Type[] components)[] Menu =
        {
            O("Menu", typeof(LanguageMenuReloader)),
            O("Menu/Logo", typeof(ExperimentalImage)),
            O("Menu/Update", typeof(UpdatePanel)),
            O("Menu/Version", typeof(VersionText), typeof(TextScaler)),
            O("Menu/Continue", typeof(LoadGameButton)),
            O("Menu/NewGame", typeof(NewGameButton)),
            O("Menu/Options", typeof(OptionsButton)),
            O("Menu/Options/popup/content/KeyBindingsTab", typeof(Toggle)),
            O("Menu/Options/popup/content/KeyBindings", typeof(KeyBindingsPanel)),
            O("Menu/Options/popup/content/Twitch", typeof(TwitchOptionsPanel)),
            O("Menu/Roadmap", typeof(RoadmapButton)),
            O("Menu/Wishlist", typeof(WishlistButton)),
            O("Menu/Store", typeof(PlatformLink), typeof(PlatformImage), typeof(PlatformText)),
            O("Menu/Quit", typeof(QuitAppButton)),
            O("Menu/Profiles", typeof(ProfilesPanel)),
            O("Menu/Voting", typeof(VotingPanel)),
            O("Popups/ProfilesPopup", typeof(ProfilesPopup)),
            O("Popups/RoadmapPopup", typeof(RoadmapPopup)),
            O("Popups/EarlyAccessPopup", typeof(EarlyAccessPopup)),
            O("Popups/EarlyAccessEventPopup", typeof(EarlyAccessEventPopup)),
            O("Popups/DemoLandingPopup", typeof(DemoLandingPopup)),
            O("Popups/DecisionPopup", typeof(DecisionPopup)),
            O("Popups/TwitchError", typeof(TwitchErrorPopup)),
            O("MenuValues", typeof(MenuValues)),
        };

        /// <summary>
        /// Empty, so SavedInactive adds no Menu object and every one of them starts active.
        /// </summary>
        static readonly string[] MenuInactive = new string[0];

        /// The values that the Menu scene file holds beyond its objects (set in the editor): the profile icons, the
        /// store button's links and label keys, the key bindings tab. The last object of the scene,
        /// so it sets them once every object is built, before any Start.
        public class MenuValues : MonoBehaviour
        {
            void Awake()
            {
                // Loads Profiles/Icon1 up to Icon<maxProfiles>, e.g. a maximum of 3 gives Icon1,
                // Icon2 and Icon3; a missing sprite loads as null and stays in the array.
                Set<ProfilesPopup>("Popups/ProfilesPopup", "icons",
                    Enumerable.Range(1, ProfilesPopup.maxProfiles).Select(i => Resources.Load<Sprite>("Profiles/Icon" + i)).ToArray());
                // The store entry gets a link and a label key for each of its three platforms, one
                // field per platform.
                Set<PlatformLink>("Menu/Store", "steamUrl", "http://localhost:8731/store/steam");
                Set<PlatformLink>("Menu/Store", "gogUrl", "http://localhost:8731/store/gog");
                Set<PlatformLink>("Menu/Store", "epicUrl", "http://localhost:8731/store/epic");
                Set<PlatformText>("Menu/Store", "steam", new Model.LocaText { key = "MenuUI_Store_Steam" });
                Set<PlatformText>("Menu/Store", "gog", new Model.LocaText { key = "MenuUI_Store_GOG" });
                Set<PlatformText>("Menu/Store", "epic", new Model.LocaText { key = "MenuUI_Store_Epic" });
                var keyBindings = Find("Menu/Options/popup/content/KeyBindings").gameObject;
                // SetActive receives the toggle's new value, so the key bindings panel shows
                // exactly while its tab is on.
                Find("Menu/Options/popup/content/KeyBindingsTab").GetComponent<Toggle>().onValueChanged.AddListener(keyBindings.SetActive);
            }

            /// <summary>
            /// The field may be private; a name T doesn't declare makes GetField return null and
            /// the call throw.
            /// </summary>
            static void Set<T>(string path, string field, object value) where T : Component
                => typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(Find(path).GetComponent<T>(), value);
        }
    }
}
