/*
 * Declares the entry point to the default action map and the callback contract for it. Reading
 * Default builds a new DefaultActions around this InputConfig every time, so nothing is cached
 * here. IDefaultActions has one handler per action, each taking the Input System's
 * CallbackContext, which carries the action's phase and value. An implementer must define every
 * method, even for actions it ignores. The @ prefixes are C# verbatim identifiers and change
 * nothing at runtime.
 */
using UnityEngine.InputSystem;

namespace Rendania
{
    public partial class @InputConfig
    {
        public DefaultActions @Default => new DefaultActions(this);

        /// <summary>
        /// Interface members here have no default body, so adding a method breaks every implementer
        /// until it defines the new handler too.
        /// </summary>
        public interface IDefaultActions
        {
            /// <summary>
            /// context.phase tells started, performed and canceled apart. This matters for held
            /// inputs such as these camera movement and sprint handlers.
            /// </summary>
            void OnCameraForward(InputAction.CallbackContext context);
            void OnCameraBackward(InputAction.CallbackContext context);
            void OnCameraLeft(InputAction.CallbackContext context);
            void OnCameraRight(InputAction.CallbackContext context);
            void OnCameraSprint(InputAction.CallbackContext context);
            void OnCameraReset(InputAction.CallbackContext context);
            /// <summary>
            /// For button-like actions such as this one, context.performed or context.phase
            /// separates a press from a release.
            /// </summary>
            void OnCancel(InputAction.CallbackContext context);
            void OnRaceHighlight(InputAction.CallbackContext context);
            void OnPause(InputAction.CallbackContext context);
            /// <summary>
            /// OnTimeFaster and OnTimeSlower are separate actions from OnGameSpeed1 to
            /// OnGameSpeed4. An implementer handles the two sets independently.
            /// </summary>
            void OnTimeFaster(InputAction.CallbackContext context);
            void OnTimeSlower(InputAction.CallbackContext context);
            void OnBuildingRotation(InputAction.CallbackContext context);
            void OnScreenshot(InputAction.CallbackContext context);
            void OnHideUI(InputAction.CallbackContext context);
            void OnRecordMode(InputAction.CallbackContext context);
            void OnTimelapsRecordMode(InputAction.CallbackContext context);
            /// <summary>
            /// The Dev handlers, Load1 to Load10 and UI1 to UI7 among them, are ordinary interface
            /// members. Every implementer must define them, even if only as empty bodies.
            /// </summary>
            void OnDevSave(InputAction.CallbackContext context);
            void OnDevLoad1(InputAction.CallbackContext context);
            void OnDevLoad2(InputAction.CallbackContext context);
            void OnDevLoad3(InputAction.CallbackContext context);
            void OnDevLoad4(InputAction.CallbackContext context);
            void OnDevLoad5(InputAction.CallbackContext context);
            void OnDevLoad6(InputAction.CallbackContext context);
            void OnDevLoad7(InputAction.CallbackContext context);
            void OnDevLoad8(InputAction.CallbackContext context);
            void OnDevLoad9(InputAction.CallbackContext context);
            void OnDevLoad10(InputAction.CallbackContext context);
            void OnDevUI1(InputAction.CallbackContext context);
            void OnDevUI2(InputAction.CallbackContext context);
            void OnDevUI3(InputAction.CallbackContext context);
            void OnDevUI4(InputAction.CallbackContext context);
            void OnDevUI5(InputAction.CallbackContext context);
            void OnDevUI6(InputAction.CallbackContext context);
            void OnDevUI7(InputAction.CallbackContext context);
            void OnDevController(InputAction.CallbackContext context);
            void OnDevRec(InputAction.CallbackContext context);
            void OnDevUIAll(InputAction.CallbackContext context);
            /// <summary>
            /// The handlers appear here in a fixed order, but the interface sets no call order
            /// between them.
            /// </summary>
            void OnAnyKeyboard(InputAction.CallbackContext context);
            void OnCameraRotateRight(InputAction.CallbackContext context);
            void OnCameraRotateLeft(InputAction.CallbackContext context);
            void OnMoveBuilding(InputAction.CallbackContext context);
            void OnResetRecipesPopup(InputAction.CallbackContext context);
            void OnDevNextSeason(InputAction.CallbackContext context);
            void OnDevReputationButton(InputAction.CallbackContext context);
            void OnDevSeasonRewardsButton(InputAction.CallbackContext context);
            void OnSubmitReport(InputAction.CallbackContext context);
            void OnGameSpeed1(InputAction.CallbackContext context);
            void OnGameSpeed2(InputAction.CallbackContext context);
            void OnGameSpeed3(InputAction.CallbackContext context);
            void OnGameSpeed4(InputAction.CallbackContext context);
            void OnConfirm(InputAction.CallbackContext context);
            void OnDevConsole(InputAction.CallbackContext context);
            void OnContinuousConstruction(InputAction.CallbackContext context);
            void OnHighlightResources(InputAction.CallbackContext context);
            void OnHighlightRecipes(InputAction.CallbackContext context);
            void OnRainpunkOverlay(InputAction.CallbackContext context);
            void OnMoveToNextBuilding(InputAction.CallbackContext context);
            void OnMoveToPrevBuilding(InputAction.CallbackContext context);
            void OnRecipesPopup(InputAction.CallbackContext context);
            void OnOrdersPopup(InputAction.CallbackContext context);
            void OnTradeRoutesPopup(InputAction.CallbackContext context);
            void OnContinueTutorial(InputAction.CallbackContext context);
            void OnBlightOverlay(InputAction.CallbackContext context);
            /// <summary>
            /// Each modifier handler receives only its own context. No shared state is declared
            /// here, so combining a modifier with another action's input is up to the implementer.
            /// </summary>
            void OnInputModifierMore(InputAction.CallbackContext context);
            void OnInputModifierAlternative(InputAction.CallbackContext context);
            void OnInputModifierControl(InputAction.CallbackContext context);
            /// <summary>
            /// Every handler returns void, so none can report whether it consumed the input.
            /// </summary>
            void OnRemovalButton(InputAction.CallbackContext context);
            void OnMarkingTrees(InputAction.CallbackContext context);
            void OnClearingTreesMarking(InputAction.CallbackContext context);
        }
    }
}
