using System;
using System.Linq;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Sound;
using Rendania.Tools;
using Rendania.Tools.Recording;
using Rendania.Tutorial.Controllers;
using Rendania.Tutorial.Model;
using Rendania.Tutorial.Views;
using Rendania.View.Cameras;
using Rendania.View.Popups;
using Rendania.View.Popups.GameMenu;
using Rendania.View.UI.Wiki;
using UnityEngine;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of the game's menu, wiki, tutorial, audio, reports and debug tools.
        static readonly (string path, Type[] components)[] GameMenus =
        {
            O("GameController/Menus", typeof(GameMenusLayout)),
            O("GameController/Music", typeof(GameMusicPlayer)),
            O("GameController/Recording", typeof(ScreenshotMaker), typeof(TimelapseRecordingDirector)),
            O("Popups/Wiki", typeof(WikiLayout), typeof(WikiPopup)),
            O("Popups/UserReport", typeof(UserReportPopup)),
            O("GameController/hud/Tutorial", typeof(GameTutorialController), typeof(TutorialText), typeof(TutorialTexts)),
            O("Tooltips/Tutorial", typeof(TutorialTooltip), typeof(SavedHidden)),
        };

        /// <summary>
        /// The menus have no templates held hidden.
        /// </summary>
        static readonly string[] GameMenusInactive = new string[0];

        /// An object that the scene holds hidden until the code shows it (the tutorial's tooltip).
        sealed class SavedHidden : MonoBehaviour
        {
            /// <summary>
            /// Deactivated at setup, so the object is saved hidden.
            /// </summary>
            void EditorSetUp() => gameObject.SetActive(false);
        }

        /// The tutorial's texts, one for each phase that shows one ("Tutorial_PHASE"): the phases that wait for the
        /// player to close the text have the tooltip's button; the others end on what they ask for.
        sealed class TutorialTexts : MonoBehaviour
        {
            /// <summary>
            /// closed becomes the trigger's buttonEnabled. Each text key is "Tutorial_" plus the
            /// phase's enum name, for example "Tutorial_Wood".
            /// </summary>
            static readonly (TutorialPhase phase, bool closed)[] phases =
            {
                (TutorialPhase.CameraControl, false), (TutorialPhase.Impatience, true), (TutorialPhase.Reputation, true),
                (TutorialPhase.ReputationPick, false), (TutorialPhase.TimeControl, false), (TutorialPhase.Wood, true),
                (TutorialPhase.Tut2Input, true), (TutorialPhase.ResolveLow, true), (TutorialPhase.ResolveHigh, true),
                (TutorialPhase.Needs, true), (TutorialPhase.NeedsMany, true), (TutorialPhase.Farm, true), (TutorialPhase.Tut2Goal, true),
                (TutorialPhase.WorldIntro, true), (TutorialPhase.CapitalGoal, true), (TutorialPhase.CapitalUpgrade, false),
                (TutorialPhase.CycleIntro, true), (TutorialPhase.CyclePreFinish, false), (TutorialPhase.EmbarkIntro, false),
                (TutorialPhase.EmbarkCaravans, true), (TutorialPhase.EmbarkDifficulty, true), (TutorialPhase.EmbarkPoints, true),
                (TutorialPhase.WorldCTA, true),
            };

            /// <summary>
            /// The whole triggers array is replaced, so any triggers set before are dropped.
            /// </summary>
            void EditorSetUp() => SetField(GetComponent<TutorialText>(), "triggers", phases
                .Select(p => new TutorialTextTrigger { showOn = p.phase, textsKeys = new[] { "Tutorial_" + p.phase }, buttonEnabled = p.closed })
                .ToArray());
        }

        /// What the Game scene holds beyond the core's objects: the options popup that the game menu opens sits beside
        /// the menu's content, not in it.
        sealed class GameMenusLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                var menu = FindObjectOfType<GameMenuPopup>();
                // The options popup is reparented directly under the menu's own object, outside
                // its content.
                Field<OptionsPopup>(menu, "optionsPopup").transform.SetParent(menu.transform, false);
            }
        }

        /// The wiki's categories, each a panel in the popup's content with its button's text; the buildings panel answers
        /// the requests for a building's page while the popup is in the scene.
        sealed class WikiLayout : MonoBehaviour
        {
            /// <summary>
            /// The panels are created in this order in the content. Each key is the tooltip text of
            /// that category's button.
            /// </summary>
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
                    // Each placeholder object is named after its panel type, for example
                    // "WikiBuildingsPanel".
                    var panel = (WikiCategoryPanel)Serializer.Placeholder(type.Name, content, AsSaved, type).GetComponent(type);
                    panel.tooltipText = new LocaText { key = text };
                    if (panel is WikiBuildingsPanel)
                        Field<GameObject>(panel, "activeMarker").transform.SetParent(transform, false);
                }
            }
        }
    }
}
