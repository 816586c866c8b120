using System;
using System.Linq;
using Rendania.Controller;
using Rendania.Model;
using Rendania.View;
using Rendania.View.Cameras;
using Rendania.View.HUD;
using Rendania.View.HUD.Conditions;
using Rendania.View.HUD.Monitors;
using Rendania.View.Popups;
using Rendania.View.Popups.GameMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene: the settlement's controller, camera, HUD and map (here), and the objects of each area of the
        /// settlement, each in its own file (Scenes.Game.AREA.cs).
        static (string path, Type[] components)[] Game => GameCore
            .Concat(GameBuildings).Concat(GameVillagers).Concat(GameEffects).Concat(GameTrade).Concat(GameMenus).ToArray();

        static string[] GameInactive => GameCoreInactive
            .Concat(GameBuildingsInactive).Concat(GameVillagersInactive).Concat(GameEffectsInactive).Concat(GameTradeInactive).Concat(GameMenusInactive).ToArray();

        static readonly (string path, Type[] components)[] GameCore =
        {
            O("GameController", typeof(GameController), typeof(LanguageGameReloader), typeof(GameCameraLayout)),
            O("GameController/hud/Calendar", typeof(CalendarDisplay)),
            O("GameController/hud/TimeScale", typeof(TimeScalePanel), typeof(TimeScaleLayout)),
            O("GameController/hud/Goods", typeof(GoodsHUD), typeof(GoodsHUDLayout)),
            O("GameController/hud/Monitors", typeof(MonitorsHUD)),
            O("GameController/hud/Conditions", typeof(ConditionsHUD)),
            O("GameController/hud/ConditionsButton", typeof(Button), typeof(ConditionsButton)),
            O("GameController/hud/Menu", typeof(GameMenuButton)),
            O("GameController/hud/Harvest", typeof(HarvestPanel), typeof(HarvestLayout)),
            O("Map/Fog", typeof(FogController), typeof(FogLayout)),
            O("Map/MainLight", typeof(Light), typeof(MainLightTag)),
            O("Popups/GameMenu", typeof(GameMenuPopup)),
            O("Popups/GameMenu/content/Quit", typeof(QuitGameButton)),
            O("Popups/DecisionPopup", typeof(DecisionPopup)),
            O("Tooltips", typeof(TooltipsContainer)),
            O("Tooltips/Simple", typeof(SimpleTooltip)),
            O("Tooltips/Good", typeof(GoodTooltip)),
            O("Tooltips/Effect", typeof(EffectTooltip)),
            O("Tooltips/Segments", typeof(SegmentsTooltip)),
            O("Tooltips/Model", typeof(ModelTooltip)),
            O("Tooltips/EffectsList", typeof(EffectsListTooltip)),
            O("Tooltips/OrderObjective", typeof(Rendania.View.HUD.Orders.OrderObjectiveTooltip)),
        };

        static readonly string[] GameCoreInactive = { "GameController/hud/Goods/goodsParent", "GameController/hud/Conditions" };

        /// The goods HUD holds its goods' slots in the goods' panel, hidden until a category is picked; the hearth's
        /// sacrifice marker stands by the category of the fuels.
        sealed class GoodsHUDLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                var hud = GetComponent<GoodsHUD>();
                foreach (var slot in Field<System.Collections.Generic.List<GoodsHUDSlot>>(hud, "goodsSlots"))
                    slot.transform.SetParent(Field<GameObject>(hud, "goodsParent").transform, false);
                SetField(Field<HeartSacrificeMarker>(hud, "heartSacrificeMarker"), "fuelCategory", MB.Settings.Goods.First(g => g.canBeBurned).category);
            }
        }

        /// The time scale panel holds a button for each of the game's speeds: speed1 to speed4.
        sealed class TimeScaleLayout : MonoBehaviour
        {
            void EditorSetUp()
            {
                var buttons = Field<System.Collections.Generic.List<Button>>(GetComponent<TimeScalePanel>(), "speedButtons");
                var template = buttons[0];
                buttons.Clear();
                for (var i = 1; i <= Rendania.Services.TimeScaleService.Speeds.Length; i++)
                    buttons.Add((Button)Serializer.Placeholder(typeof(Button), "speed" + i, template.transform.parent));
                DestroyImmediate(template.gameObject);
            }
        }

        /// The harvest panel's slots, as the editor set them: one for each kind of tree, and the one that cancels marks.
        sealed class HarvestLayout : MonoBehaviour
        {
            static readonly string[] Trees = { "Oak", "Pine" };

            void EditorSetUp()
            {
                var template = Field<HarvestSlot[]>(GetComponent<HarvestPanel>(), "slots")[0];
                var slots = Trees.Select(tree => Slot(tree, Resources.Load<NaturalResourceModel>("MapObjects/Trees/" + tree), false))
                    .Append(Slot("Cancel", null, true)).ToArray();
                SetField(GetComponent<HarvestPanel>(), "slots", slots);
                DestroyImmediate(template.gameObject);

                HarvestSlot Slot(string slotName, NaturalResourceModel model, bool isCancel)
                {
                    var slot = (HarvestSlot)Serializer.Placeholder(typeof(HarvestSlot), slotName, template.transform.parent);
                    SetField(slot, "model", model);
                    SetField(slot, "isCancel", isCancel);
                    return slot;
                }
            }
        }

        /// The HUD's conditions button shows and hides the panel of the settlement's conditions (wired in the editor).
        sealed class ConditionsButton : MonoBehaviour
        {
            void EditorSetUp()
            {
                var panel = transform.parent.Find("Conditions").gameObject;
                GetComponent<Button>().onClick.AddListener(() => panel.SetActive(!panel.activeSelf));
            }
        }

        /// The reveal effect's scale for the glades' sizes, as the editor set them: small, medium and large glades.
        sealed class FogLayout : MonoBehaviour
        {
            void EditorSetUp() => SetField(GetComponent<FogController>(), "sizes", new[]
            {
                new FogController.FogParticleSize { minFields = 1, scale = 1f },
                new FogController.FogParticleSize { minFields = 20, scale = 1.5f },
                new FogController.FogParticleSize { minFields = 40, scale = 2f },
            });
        }

        /// The scene's sun: the light tagged MainLight.
        sealed class MainLightTag : MonoBehaviour
        {
            void EditorSetUp() => gameObject.tag = "MainLight";
        }

        /// The game camera as the scene holds it: the main camera sits on the camera controller's rotator, which looks
        /// down on the map, behind it at the middle of its zoom range; the controller's reseter brings the three back; the
        /// overlay camera draws the UI layer, where the HUD's canvas, the main canvas, stands.
        sealed class GameCameraLayout : MonoBehaviour
        {
            const float Tilt = 55f;
            const float Zoom = -14f;

            void EditorSetUp()
            {
                var controller = GetComponent<GameController>();
                var rotator = Field<Transform>(controller.CameraController, "rotator");
                rotator.localRotation = Quaternion.Euler(Tilt, 0f, 0f);
                controller.MainCamera.transform.SetParent(rotator, false);
                controller.MainCamera.transform.localPosition = new Vector3(0f, 0f, Zoom);
                var reseter = controller.CameraController.gameObject.AddComponent<CameraReseter>();
                SetField(reseter, "toTrack", new[] { controller.CameraController.transform, rotator, controller.MainCamera.transform });
                controller.OverlayCamera.gameObject.AddComponent<OverlayCamera>();
                controller.HUD.gameObject.AddComponent<MainCanvas>();
                controller.HUD.renderMode = RenderMode.ScreenSpaceCamera;
                controller.HUD.worldCamera = controller.OverlayCamera;
                controller.HUD.gameObject.layer = LayerMask.NameToLayer("UI");
            }
        }
    }
}
