using System;
using System.Linq;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Sound;
using Rendania.Tools;
using Rendania.Tools.Recording;
using Rendania.View.Cameras;
using Rendania.View.Popups;
using Rendania.View.Popups.GameMenu;
using Rendania.View.UI.Wiki;
using UnityEngine;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of the game's menu, wiki, tutorial, audio, reports and debug tools (issue 17).
        static readonly (string path, Type[] components)[] GameMenus =
        {
            O("GameController/Menus", typeof(GameMenusLayout)),
            O("GameController/Music", typeof(GameMusicPlayer)),
            O("GameController/Recording", typeof(ScreenshotMaker), typeof(TimelapseRecordingDirector)),
            O("Popups/Wiki", typeof(WikiLayout), typeof(WikiPopup)),
            O("Popups/UserReport", typeof(UserReportPopup)),
        };

        static readonly string[] GameMenusInactive = new string[0];

        /// What the Game scene holds beyond the core's objects: the options popup that the game menu opens sits beside
        /// the menu's content, not in it, and the overlay camera draws the UI.
        sealed class GameMenusLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                var menu = FindObjectOfType<GameMenuPopup>();
                Field<OptionsPopup>(menu, "optionsPopup").transform.SetParent(menu.transform, false);
                FindObjectOfType<GameController>().OverlayCamera.gameObject.AddComponent<OverlayCamera>();
            }
        }

        /// The wiki's categories, each a panel in the popup's content with its button's text; the buildings panel answers
        /// the requests for a building's page while the popup is in the scene.
        sealed class WikiLayout : MonoBehaviour
        {
            static readonly (Type panel, string text)[] categories =
            {
                (typeof(WikiTopicsPanel), "GameUI_WikiPopup_Topics"),
                (typeof(WikiBuildingsPanel), "GameUI_WikiPopup_Buildings"),
                (typeof(WikiRacesPanel), "GameUI_WikiPopup_Races"),
                (typeof(WikiEffectsPanel), "GameUI_WikiPopup_Cornerstones"),
                (typeof(WikiFactionsPanel), "GameUI_WikiPopup_Factions"),
                (typeof(WikiTradersPanel), "GameUI_WikiPopup_Traders"),
            };

            void EditorSetUp()
            {
                var content = Field<RectTransform>(GetComponent<WikiPopup>(), "content");
                foreach (var (type, text) in categories)
                {
                    var panel = (WikiCategoryPanel)Serializer.Placeholder(type.Name, content, AsSaved, type).GetComponent(type);
                    panel.tooltipText = new LocaText { key = text };
                    if (panel is WikiBuildingsPanel)
                        Field<GameObject>(panel, "activeMarker").transform.SetParent(transform, false);
                }
            }
        }
    }
}
