using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.Controller.Buildings;
using Rendania.Buildings.UI;
using Rendania.Buildings.UI.Altar;
using Rendania.Buildings.UI.Relics;
using Rendania.MapObjects.Tooltips;
using Rendania.View;
using Rendania.View.Cameras;
using Rendania.View.HUD;
using Rendania.View.HUD.Construction;
using Rendania.View.Popups.Recipes;
using TMPro;
using UnityEngine;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of buildings: construction, panels, production, storage, relics, the altar and the hearth.
        static readonly (string path, Type[] components)[] GameBuildings =
        {
            O("GameController/BuildingsLayout", typeof(MainCameraTag), typeof(BuildingPrefabsLayout)),
            O("GameController/CameraTarget", typeof(CameraTarget), typeof(CameraTargetLayout)),
            O("GameController/hud/Construction", typeof(ConstructionHUD)),
            O("GameController/hud/Panels/Simple", typeof(SimplePanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Storage", typeof(StoragePanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Hearth", typeof(HearthPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Camp", typeof(CampPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/GathererHut", typeof(GathererHutPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Altar", typeof(AltarPanel), typeof(BuildingPanelLayout)),
            O("GameController/hud/Panels/Relic", typeof(RelicPanel), typeof(BuildingPanelLayout), typeof(RelicPanelLayout)),
            O("GameController/Hubs", typeof(HubsController), typeof(HubsEffectsManager)),
            O("GameController/hud/Recipes", typeof(RecipesPopupButton)),
            O("Popups/Recipes", typeof(RecipesPopup)),
            O("Tooltips/BuildButton", typeof(BuildButtonTooltip)),
            O("Tooltips/Building", typeof(BuildingTooltip)),
            O("Tooltips/BuildingConstruction", typeof(BuildingConstructionTooltip)),
            O("Tooltips/BuildingRemoval", typeof(BuildingRemovalTooltip)),
        };

        /// The build menu's buildings (shown when their category opens) and the goods HUD's goods (shown when their
        /// category is picked) are templates the scene holds hidden.
        static readonly string[] GameBuildingsInactive =
        {
            "GameController/hud/Construction/buildingsSlots",
            "GameController/hud/Goods/goodsSlots",
        };

        /// The game's main camera is tagged as the scene's main camera (Camera.main): the world tooltips of the
        /// buildings are placed on the screen where it sees them.
        sealed class MainCameraTag : MonoBehaviour
        {
            /// <summary>
            /// Camera.main looks up the object tagged "MainCamera".
            /// </summary>
            void EditorSetUp() => FindObjectOfType<GameController>().MainCamera.gameObject.tag = "MainCamera";
        }

        /// The camera's targeter (which brings a building, or the house a panel shows, into view) moves the game's camera
        /// controller.
        sealed class CameraTargetLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                var target = GetComponent<CameraTarget>();
                // The field is read before anything is replaced: the object it points to is
                // destroyed, then the field is pointed at the game's own camera controller.
                DestroyImmediate(Field<CameraController>(target, "cameraController").gameObject);
                SetField(target, "cameraController", FindObjectOfType<GameController>().CameraController);
            }
        }

        /// The buildings' prefabs as the editor saved them: a building's view, and the other parts its RequireComponent
        /// puts beside it (its storage), are the ones beside it that it refers to, and the view has its construction
        /// animator (the scaffolding that rises while the building is built).
        sealed class BuildingPrefabsLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                // Relics go through the same setup as buildings. Entries without a prefab are
                // skipped.
                foreach (var building in MB.Settings.Buildings.Concat(MB.Settings.relics).Select(m => m.Prefab).Where(b => b != null))
                {
                    // The view's component type is added to the building's own object only when
                    // that object lacks it.
                    if (building.GetComponent(building.BuildingView.GetType()) == null)
                        building.gameObject.AddComponent(building.BuildingView.GetType());
                    // Handles each serialized Component field that points to a part on another
                    // object while the building's object has a component of the same type. Fields
                    // already on the building, or without a same-typed component beside it, are
                    // left as they are.
                    foreach (var field in Serializer.SerializedFields(building.GetType()).Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
                        if (field.GetValue(building) is Component part && part.gameObject != building.gameObject && building.GetComponent(part.GetType()) is Component beside)
                        {
                            // The values are copied before the field is moved and the old part
                            // destroyed, so the saved settings survive onto the component beside
                            // the building.
                            Serializer.CopySerialized(part, beside, new Dictionary<UnityEngine.Object, UnityEngine.Object>());
                            field.SetValue(building, beside);
                            DestroyImmediate(part);
                        }
                    if (Field<ConstructionAnimator>(building.BuildingView, "constructionAnimator") == null)
                        SetField(building.BuildingView, "constructionAnimator", Serializer.Placeholder(typeof(SimpleConstructionAnimator), "constructionAnimator", building.BuildingView.transform));
                }
            }
        }

        /// A building panel as its prefab is built: the specialization text sits in its own row (which it hides when
        /// the building has no specialization), and the parts that lock their activation (construction, effects,
        /// upgrades, storage) hide as a whole and are hidden until the panel shows them.
        sealed class BuildingPanelLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                var panel = GetComponent<BuildingPanel>();
                var text = Field<TMP_Text>(panel, "specializationText").transform;
                // The new row is inserted between the text and its old parent. worldPositionStays
                // is false, so both keep their local layout values.
                var row = new GameObject("SpecText", typeof(RectTransform)).transform;
                row.SetParent(text.parent, false);
                text.SetParent(row, false);
                // Parts are found by a private instance field named "activation" of type
                // ActivationLock, including inactive children.
                foreach (var part in GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().GetField("activation", BindingFlags.Instance | BindingFlags.NonPublic)?.FieldType == typeof(ActivationLock)))
                {
                    // Each part gets a new ActivationLock on its own object and is then
                    // deactivated, so it starts hidden.
                    SetField(part, "activation", part.gameObject.AddComponent<ActivationLock>());
                    part.gameObject.SetActive(false);
                }
            }
        }

        /// The relic panel as its prefab is built: the start button's text is on the button.
        sealed class RelicPanelLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                var panel = GetComponent<RelicPanel>();
                // worldPositionStays is false, so the text keeps its local layout under the
                // button.
                Field<TMP_Text>(panel, "startButtonText").transform.SetParent(Field<UnityEngine.UI.Button>(panel, "startButton").transform, false);
            }
        }
    }
}
