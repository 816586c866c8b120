/*
 * Builds a Unity Input System action asset from embedded JSON that holds one map with 69 button
 * actions and five control schemes, then caches each action in a read-only field by name lookup.
 * The DefaultActions struct wraps an InputConfig and exposes those cached actions as properties.
 * It also enables or disables that map and routes every action's started, performed and canceled
 * events to one callback object through SetCallbacks. The outer class forwards its collection
 * members straight to the asset: enabling, lookup, enumeration, binding search and device
 * filtering. Dispose destroys the asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

namespace Rendania
{
    public partial class @InputConfig : IInputActionCollection2, IDisposable
    {
        /// <summary>
        /// Get-only auto property, so it is set once in the constructor and every forwarding member
        /// below reads the same asset. Dispose destroys it, so none of those members, nor any
        /// DefaultActions copy, should be used after that call.
        /// </summary>
        public InputActionAsset asset { get; }
        /// <summary>
        /// Each call parses the JSON anew. Two instances therefore hold separate assets whose
        /// actions, enabled state and callbacks never affect each other. Parsing comes first
        /// because every FindAction call below searches the asset it produces. Because
        /// throwIfNotFound is true in each lookup, a name mismatch surfaces as an exception from
        /// this constructor rather than as a null field discovered later.
        /// </summary>
        public @InputConfig()
        {
            // The JSON holds one map, Default, whose 69 actions are all of type Button with no
            // action-level processors or interactions, followed by its bindings and then five
            // control schemes. KeyboardMouse requires both a keyboard and a mouse. Gamepad and
            // GamepadInputScheme each require a gamepad, and RecordMode and Dev each require a
            // keyboard. A binding's groups value ties it to the scheme with the same bindingGroup;
            // bindings with an empty groups value belong to no scheme. Action names here, spaces
            // included, are the exact strings the lookups below depend on.
            asset = InputActionAsset.FromJson(@"
{
    ""name"": ""InputConfig"",
    ""maps"": [
        {
            ""name"": ""Default"",
            ""id"": ""9e062658-f661-4f61-bacc-a7314de511b1"",
            ""actions"": [
                {
                    ""name"": ""Camera forward"",
                    ""type"": ""Button"",
                    ""id"": ""deb3b099-eb17-41eb-9ec0-dce87eec990d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Camera backward"",
                    ""type"": ""Button"",
                    ""id"": ""f45722f3-736b-46e1-bbf1-bf096402c9c0"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Camera left"",
                    ""type"": ""Button"",
                    ""id"": ""c8c35a71-e0f8-4fa2-827c-4b6b3e53fbe6"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Camera right"",
                    ""type"": ""Button"",
                    ""id"": ""68dfe14f-a9be-4c4d-816d-d2e6ff774312"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Camera sprint"",
                    ""type"": ""Button"",
                    ""id"": ""11df067b-208e-4a62-bd2b-226a844af2a1"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Camera reset"",
                    ""type"": ""Button"",
                    ""id"": ""30d23bac-1aa6-4ca8-96ab-08e1814cd6b4"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Cancel"",
                    ""type"": ""Button"",
                    ""id"": ""c16b429c-b95d-4f1f-94c8-158e0018bd7d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Race highlight"",
                    ""type"": ""Button"",
                    ""id"": ""3f29c028-60b0-4a9a-91a8-74075fdf509e"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Pause"",
                    ""type"": ""Button"",
                    ""id"": ""4999dd3c-0ff8-4dc3-8e7d-a05e172f9fc5"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Time faster"",
                    ""type"": ""Button"",
                    ""id"": ""657b1055-46b2-4597-9b7a-3002e72c7664"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Time slower"",
                    ""type"": ""Button"",
                    ""id"": ""bc51536f-34ba-4160-961b-6de624091cb9"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Building rotation"",
                    ""type"": ""Button"",
                    ""id"": ""5fb9fe48-7852-4710-ae6c-6d002d71f928"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Screenshot"",
                    ""type"": ""Button"",
                    ""id"": ""21c420e5-92de-425d-aa06-53ec760b27a9"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""HideUI"",
                    ""type"": ""Button"",
                    ""id"": ""08b5e140-0adc-452f-964a-57dd41c9a4a1"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": false
                },
                {
                    ""name"": ""RecordMode"",
                    ""type"": ""Button"",
                    ""id"": ""39d8d633-cf27-4247-a7c8-63f07a7c4460"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": false
                },
                {
                    ""name"": ""TimelapsRecordMode"",
                    ""type"": ""Button"",
                    ""id"": ""3b781070-bd08-41c6-a1b3-0e92cd0a90d5"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": false
                },
                {
                    ""name"": ""DevSave"",
                    ""type"": ""Button"",
                    ""id"": ""035a3009-c59d-48e9-9680-ecc1bd0cde35"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad1"",
                    ""type"": ""Button"",
                    ""id"": ""db768fe5-8147-4b86-b911-81256d50fd46"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad2"",
                    ""type"": ""Button"",
                    ""id"": ""99f5a007-50cc-4270-af04-2359efe22845"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad3"",
                    ""type"": ""Button"",
                    ""id"": ""d69cd4ad-d9c2-4b41-9219-5b48cbec9c05"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad4"",
                    ""type"": ""Button"",
                    ""id"": ""d5a9e306-d1b3-4afa-bc23-f6b3b85ab08c"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad5"",
                    ""type"": ""Button"",
                    ""id"": ""0ec1c753-f56c-4748-b588-27808d7c664d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad6"",
                    ""type"": ""Button"",
                    ""id"": ""0fb660fd-c259-4135-a59f-38b44f8477d2"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad7"",
                    ""type"": ""Button"",
                    ""id"": ""096ae3ad-16e0-45e2-a38d-85d792a93ace"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad8"",
                    ""type"": ""Button"",
                    ""id"": ""1c907da5-435a-4498-8ab5-d4d88fee402d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad9"",
                    ""type"": ""Button"",
                    ""id"": ""4aed04c5-aef4-4f88-9da1-666c55e4b6f2"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevLoad10"",
                    ""type"": ""Button"",
                    ""id"": ""ee2c2462-2a07-4173-bccd-c1a0c488b10a"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevUI1"",
                    ""type"": ""Button"",
                    ""id"": ""5079d417-827d-44f8-8c09-f73dd75e9a1b"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevUI2"",
                    ""type"": ""Button"",
                    ""id"": ""49469652-96d3-4bce-ad21-b40c56b840d0"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevUI3"",
                    ""type"": ""Button"",
                    ""id"": ""0f353202-6eab-4933-9a52-e5a322945dc5"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevUI4"",
                    ""type"": ""Button"",
                    ""id"": ""53a4dce9-1439-4dde-b61e-8cb736d85c9f"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevUI5"",
                    ""type"": ""Button"",
                    ""id"": ""ade7fd68-a114-4650-87b8-b042db83c51d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevUI6"",
                    ""type"": ""Button"",
                    ""id"": ""2d6d1e4d-31d2-42ba-9569-b55cf5b380dc"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevUI7"",
                    ""type"": ""Button"",
                    ""id"": ""daf108ec-8bf8-4a84-8c89-d26b4d1a8a48"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevController"",
                    ""type"": ""Button"",
                    ""id"": ""34ba24da-27f0-4ff1-adc1-175f8299e397"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevRec"",
                    ""type"": ""Button"",
                    ""id"": ""98aa241f-330d-4879-aff0-42b9e1dbc272"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""DevUIAll"",
                    ""type"": ""Button"",
                    ""id"": ""46d93d3f-a598-4a9e-8bf6-cf8e7a5a33ae"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""AnyKeyboard"",
                    ""type"": ""Button"",
                    ""id"": ""00dd7113-439a-4a29-b9f5-893c2d2849de"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""CameraRotateRight"",
                    ""type"": ""Button"",
                    ""id"": ""ae6ba6ce-0c10-48aa-bafa-04be38327273"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""CameraRotateLeft"",
                    ""type"": ""Button"",
                    ""id"": ""6428bf1f-f47d-47de-ba93-e049323eb99c"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""MoveBuilding"",
                    ""type"": ""Button"",
                    ""id"": ""f80499d6-c26d-4d6f-880c-154897464f43"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""ResetRecipesPopup"",
                    ""type"": ""Button"",
                    ""id"": ""ce6d6b79-d85d-451b-9dfc-2834425144b6"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""DevNextSeason"",
                    ""type"": ""Button"",
                    ""id"": ""e4f00e45-b463-4d3d-bd60-9c8b4424b510"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""DevReputationButton"",
                    ""type"": ""Button"",
                    ""id"": ""91036f6d-d43b-44f6-986d-327f932b2f37"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""DevSeasonRewardsButton"",
                    ""type"": ""Button"",
                    ""id"": ""47994b27-3bbe-4049-8045-e40259fae3df"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""SubmitReport"",
                    ""type"": ""Button"",
                    ""id"": ""44008268-7985-4397-b1c8-2de1af57652a"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""GameSpeed1"",
                    ""type"": ""Button"",
                    ""id"": ""e7afe933-3579-48a2-82fe-a07f2a11a2b0"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""GameSpeed2"",
                    ""type"": ""Button"",
                    ""id"": ""93f5afb9-edeb-42e8-8387-50ef8e28458f"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""GameSpeed3"",
                    ""type"": ""Button"",
                    ""id"": ""fecfae97-b400-48ab-ab9d-f299e3e20830"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""GameSpeed4"",
                    ""type"": ""Button"",
                    ""id"": ""8cfc78c7-4b8f-4f8b-8de0-4b2184fbae0d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""Confirm"",
                    ""type"": ""Button"",
                    ""id"": ""49bcd20e-4be3-487f-9d4b-c01a7907caf2"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""DevConsole"",
                    ""type"": ""Button"",
                    ""id"": ""f7567008-5fca-45b1-8513-7b389fe3847b"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """",
                    ""initialStateCheck"": true
                },
                {
                    ""name"": ""ContinuousConstruction"",
                    ""type"": ""Button"",
                    ""id"": ""52144522-18ab-491e-97f4-bc93f3f01b46"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""HighlightResources"",
                    ""type"": ""Button"",
                    ""id"": ""7dd364a8-5d5b-4f59-a472-4658bbeb633d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""HighlightRecipes"",
                    ""type"": ""Button"",
                    ""id"": ""9f2bfb43-270b-486f-87be-4e0ee8f6f0b3"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""RainpunkOverlay"",
                    ""type"": ""Button"",
                    ""id"": ""d5f90a50-8f06-4f4d-9752-a5b005ffb6ac"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""MoveToNextBuilding"",
                    ""type"": ""Button"",
                    ""id"": ""cb57ad1b-9f7d-4c3f-8bac-fc3368caf6b6"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""MoveToPrevBuilding"",
                    ""type"": ""Button"",
                    ""id"": ""6e62d693-1d57-40f6-9edd-4bfa6842303a"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""RecipesPopup"",
                    ""type"": ""Button"",
                    ""id"": ""203e13d6-bc20-4177-8c2d-b09661fe1119"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""OrdersPopup"",
                    ""type"": ""Button"",
                    ""id"": ""923387cd-3c9b-43d9-91d4-3196c75a28cb"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""TradeRoutesPopup"",
                    ""type"": ""Button"",
                    ""id"": ""088ac0a1-424a-445b-96a1-828867ac9e6d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""ContinueTutorial"",
                    ""type"": ""Button"",
                    ""id"": ""28b40da9-5544-44c8-88b6-fea9bdc9881c"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""BlightOverlay"",
                    ""type"": ""Button"",
                    ""id"": ""92999710-d8ee-4b94-a217-ed21e813369c"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""InputModifierMore"",
                    ""type"": ""Button"",
                    ""id"": ""47f4f0c4-b213-4fce-8058-856929d90cf1"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""InputModifierAlternative"",
                    ""type"": ""Button"",
                    ""id"": ""7139fd54-9c1b-4b8d-9df1-70de1b77ab47"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""InputModifierControl"",
                    ""type"": ""Button"",
                    ""id"": ""92912eb7-6602-42b4-98fa-a9b924e39f3b"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""RemovalButton"",
                    ""type"": ""Button"",
                    ""id"": ""1cef6c60-d948-4add-9dd7-ede3a9362bfa"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""MarkingTrees"",
                    ""type"": ""Button"",
                    ""id"": ""56d4c956-6abf-4bbb-b4f2-9c5bc53db09d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                },
                {
                    ""name"": ""ClearingTreesMarking"",
                    ""type"": ""Button"",
                    ""id"": ""a1b4f3ad-b77b-4928-8a62-6c96c83e604d"",
                    ""expectedControlType"": """",
                    ""processors"": """",
                    ""interactions"": """"
                }
            ],
            ""bindings"": [
                {
                    ""name"": """",
                    ""id"": ""5a88f849-76c5-4a01-bd84-4ade2cf9ef69"",
                    ""path"": ""<Keyboard>/w"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Camera forward"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""5161ff33-902b-443f-8b78-9a3ee03adc8a"",
                    ""path"": ""<Mouse>/forward"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Camera forward"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""6179d90f-79bf-4e1e-8a72-9774536f66a0"",
                    ""path"": ""<Keyboard>/upArrow"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Camera forward"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""5528f9d4-e67b-4050-95ac-b5ab7e72c9f3"",
                    ""path"": ""<Keyboard>/s"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Camera backward"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""4746103b-fefe-4cc7-8807-4951fc08eacb"",
                    ""path"": ""<Mouse>/backward"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Camera backward"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""c51a9da8-47c9-45a4-9491-fb492b7002db"",
                    ""path"": ""<Keyboard>/downArrow"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Camera backward"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""836da3f8-95eb-40e2-a40c-9112abf1838c"",
                    ""path"": ""<Keyboard>/a"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Camera left"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""6ec0f8b0-8e15-4a74-9f9c-08c1b9ba5635"",
                    ""path"": ""<Mouse>/left"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Camera left"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""47e1b4d7-8c79-43c6-9cd2-a22a767accfa"",
                    ""path"": ""<Keyboard>/leftArrow"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Camera left"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""c2ff114d-66ef-4771-95c5-51a12da20083"",
                    ""path"": ""<Keyboard>/d"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Camera right"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""6c0b400c-9809-4939-bc03-94a48cfd9fe6"",
                    ""path"": ""<Mouse>/right"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Camera right"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""185d4350-557e-4dae-b8f6-c3e0bd8fda73"",
                    ""path"": ""<Keyboard>/rightArrow"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Camera right"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""2f2a675a-bfb7-4af9-abc1-470b0f92e9b8"",
                    ""path"": ""<Keyboard>/shift"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Camera sprint"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""3eeb89c7-83f0-453e-8de5-5bef650048db"",
                    ""path"": ""<Keyboard>/r"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Camera reset"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""210a48fc-c305-4cbf-9dc0-43d3d9b6a1b0"",
                    ""path"": ""<Keyboard>/escape"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Cancel"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""52a918ce-efbe-4ae5-9c95-7f3fa26a2857"",
                    ""path"": ""<Keyboard>/capsLock"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Race highlight"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""3c844116-abdf-4d33-a796-12d9d1bf3ab0"",
                    ""path"": ""<Keyboard>/space"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Pause"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""bfe01038-8181-48c1-a58a-cbc246f4775c"",
                    ""path"": ""<Keyboard>/shift"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Time faster"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""7f310505-88fb-47a1-9d14-1c819286499c"",
                    ""path"": ""<Keyboard>/2"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Time faster"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""dfc3dddd-dece-4fc2-8db2-69a08bc8868e"",
                    ""path"": ""<Keyboard>/ctrl"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Time slower"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""ac9691c2-304a-4672-af7a-4136e6e589c6"",
                    ""path"": ""<Keyboard>/1"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Time slower"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""1db0ec01-c72c-46b1-b49a-9b721fdc6f03"",
                    ""path"": ""<Keyboard>/leftCtrl"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Building rotation"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""ef49ccf1-00da-49b6-a403-edfdcc552ab5"",
                    ""path"": ""<Mouse>/rightButton"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Building rotation"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""f9c33adc-faf5-4c43-ae6d-b286c0aa7b1c"",
                    ""path"": ""<Keyboard>/printScreen"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""Screenshot"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""356b90ff-ccb8-425d-ae85-1285cc26f3f3"",
                    ""path"": ""<Keyboard>/tab"",
                    ""interactions"": ""Hold"",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""HideUI"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""d0d5f8ec-0db2-47f1-b26f-4a335f2ce19d"",
                    ""path"": ""<Keyboard>/p"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""RecordMode"",
                    ""action"": ""RecordMode"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""59b6e780-ecfb-42a9-9e36-ba877ed1fa1b"",
                    ""path"": ""<Keyboard>/o"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""RecordMode"",
                    ""action"": ""TimelapsRecordMode"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": ""Dev"",
                    ""id"": ""15d0d8eb-9a01-40db-af58-586b0a976666"",
                    ""path"": ""<Gamepad>/leftStickPress"",
                    ""interactions"": ""MultiTap"",
                    ""processors"": """",
                    ""groups"": ""GamepadInputScheme"",
                    ""action"": ""DevSave"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""6e922dda-1357-4081-a9c4-173189926213"",
                    ""path"": ""<Keyboard>/f5"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevSave"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": ""Dev"",
                    ""id"": ""2dcbe594-3a8a-4cf7-bd46-e58c02131270"",
                    ""path"": ""<Gamepad>/leftStickPress"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""GamepadInputScheme"",
                    ""action"": ""DevLoad1"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""49eaf8c6-be9c-405f-95f8-c03f00e0cb60"",
                    ""path"": ""<Keyboard>/f1"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad1"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""56b43222-f0fc-4d16-abf4-99cdb9ace05d"",
                    ""path"": ""<Keyboard>/f2"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad2"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""add7a104-4fce-4ea8-839e-4573d2f2d80c"",
                    ""path"": ""<Keyboard>/f3"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad3"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""ce5a3f86-7ec0-46a9-b09d-eb34e290ccc7"",
                    ""path"": ""<Keyboard>/f4"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad4"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""01265055-764d-4c90-9920-2829e670be45"",
                    ""path"": ""<Keyboard>/f5"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad5"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""e11ad072-17c0-43ff-9ada-e5430e81f28a"",
                    ""path"": ""<Keyboard>/f6"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad6"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""064cfd2c-bd17-4cba-8ad3-7b8984bde687"",
                    ""path"": ""<Keyboard>/f7"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad7"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""90d03012-cc90-40c7-ab19-28428dbc85fe"",
                    ""path"": ""<Keyboard>/f8"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad8"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""0eb83b33-88ae-46e0-87a8-547d43a0a593"",
                    ""path"": ""<Keyboard>/f9"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad9"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""004a3091-f9b8-49be-8f4e-6d9f9a778db6"",
                    ""path"": ""<Keyboard>/f10"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevLoad10"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""9839310c-b445-4e63-8d2b-3b0b7fa77aa6"",
                    ""path"": ""<Keyboard>/f11"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevUI1"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""82101b60-117e-44e7-8f84-f410257a1fa0"",
                    ""path"": ""<Keyboard>/f12"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevUI2"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""af14b349-33fb-4181-ab6c-19610dd40aa0"",
                    ""path"": ""<Keyboard>/f2"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevController"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""3dbaacf6-366c-44e2-a9be-ab3ae1e92059"",
                    ""path"": ""<Keyboard>/f3"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevRec"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""9893fbd8-88db-42d6-98f8-bf5880942b18"",
                    ""path"": ""<Gamepad>/leftStickPress"",
                    ""interactions"": ""MultiTap(tapTime=0.1),Hold"",
                    ""processors"": """",
                    ""groups"": ""GamepadInputScheme"",
                    ""action"": ""DevUI3"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""0dd98002-e8a1-4ba8-8f11-187aace9d92c"",
                    ""path"": ""<Keyboard>/f5"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevUI4"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""bb856452-8a5d-41f3-8fcf-42d21a4e8dc8"",
                    ""path"": ""<Keyboard>/6"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevUI5"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""3b66888b-3e87-471b-b569-b59abedd2c3c"",
                    ""path"": ""<Keyboard>/f11"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevUI6"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""ecddd823-9c93-435c-99a1-dab3099e0dcb"",
                    ""path"": ""<Keyboard>/f12"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevUI7"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""da15ff72-5c2a-4ba7-a412-d90e5c75d694"",
                    ""path"": ""<Gamepad>/leftStickPress"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevUIAll"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""2fb1e713-b7bd-489a-a48c-5036e2b8376c"",
                    ""path"": ""<Keyboard>/anyKey"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""AnyKeyboard"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""3b4cd530-7f3e-4d9d-9db1-f3e11db6fc71"",
                    ""path"": ""<Gamepad>/leftStickPress"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Gamepad"",
                    ""action"": ""CameraRotateRight"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""a6ae9ad4-52a3-4657-b2c9-24a5b3c71d35"",
                    ""path"": ""<Gamepad>/leftStickPress"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Gamepad"",
                    ""action"": ""CameraRotateLeft"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""d9ace404-4d9c-41b8-98bb-6ff6fdf8cb88"",
                    ""path"": ""<Gamepad>/leftStickPress"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Gamepad"",
                    ""action"": ""MoveBuilding"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""feb32415-b028-4c2b-80f2-f20806777dc4"",
                    ""path"": ""<Keyboard>/rightArrow"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""ResetRecipesPopup"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""efb2614e-d694-46d2-aa03-2b61f702494d"",
                    ""path"": ""<Keyboard>/f7"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevNextSeason"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""ce04e2b4-56fa-4eef-a0ff-8a2794c78cf9"",
                    ""path"": ""<Gamepad>/leftTrigger"",
                    ""interactions"": ""MultiTap"",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevNextSeason"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": ""Dev"",
                    ""id"": ""2cab6ad9-7f02-4ad6-827b-295b9ada8569"",
                    ""path"": ""<Gamepad>/leftShoulder"",
                    ""interactions"": ""MultiTap"",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevReputationButton"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": ""Dev"",
                    ""id"": ""14dd329b-4449-4c43-8abc-b300965f9c4b"",
                    ""path"": ""<Keyboard>/f6"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""Dev"",
                    ""action"": ""DevSeasonRewardsButton"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""b038a79f-d2ac-4ff2-a875-c118fa9a7f53"",
                    ""path"": ""<Keyboard>/enter"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""SubmitReport"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""5daf82c1-59e7-4fcd-99f0-091f6620dbfd"",
                    ""path"": ""<Gamepad>/dpad/right"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""GameSpeed1"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""b01104d2-5872-4f66-83c6-f4dc3cf52b3d"",
                    ""path"": ""<Keyboard>/1"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""GameSpeed1"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""0bef41ff-4d71-422d-aecf-2be7269bab7d"",
                    ""path"": ""<Gamepad>/dpad/up"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""GameSpeed2"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""63edc3f2-2cd4-4b5d-9d36-4eddef529ffd"",
                    ""path"": ""<Keyboard>/2"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""GameSpeed2"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""c8f2c6d4-323a-43c6-b52f-35f34b20f98d"",
                    ""path"": ""<Gamepad>/leftShoulder"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""GameSpeed3"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""0765a746-f68c-4f73-9d48-14892a1867e8"",
                    ""path"": ""<Keyboard>/3"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""GameSpeed3"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""0fc11dc0-7ebb-4a6c-a64b-46237f9c0b95"",
                    ""path"": ""<Gamepad>/dpad/down"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""GameSpeed4"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""d916b785-b04b-49bb-86d4-c18dc6a9b846"",
                    ""path"": ""<Keyboard>/4"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""GameSpeed4"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""3a5671ef-5fb4-43ee-9bcb-55b4ca86396a"",
                    ""path"": ""<Keyboard>/leftAlt"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""Confirm"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""9af91592-caa3-4594-abf3-fae22af2104e"",
                    ""path"": ""<Gamepad>/select"",
                    ""interactions"": ""MultiTap(tapTime=0.15)"",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""DevConsole"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""47d9328f-a827-4724-bf87-7c37cf1badff"",
                    ""path"": ""<Mouse>/leftButton"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""ContinuousConstruction"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""bbd9a7c7-d30c-4034-b550-557de677a770"",
                    ""path"": ""<Gamepad>/x"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""ContinuousConstruction"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""f3483959-3ecd-4118-a0cb-f3357ba32bee"",
                    ""path"": ""<Gamepad>/y"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""HighlightResources"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""2f3230b1-944b-4c9e-bd27-44caf13529ed"",
                    ""path"": ""<Keyboard>/f"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""HighlightRecipes"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""09a2a2be-5f55-4271-9110-e3f2c0b3331f"",
                    ""path"": ""<Gamepad>/rightTrigger"",
                    ""interactions"": ""Press(pressPoint=0.6),MultiTap"",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""HighlightResources"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""6cafee66-6f9f-4cf3-a5f6-4466f3c0e186"",
                    ""path"": ""<Gamepad>/rightTrigger"",
                    ""interactions"": ""Hold(pressPoint=0.6)"",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""HighlightRecipes"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""19bc9c00-360f-4b39-958a-8ec97f1a3a2c"",
                    ""path"": ""<Keyboard>/tab"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""RainpunkOverlay"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""7c6e05cf-3bfd-4daa-b90c-3a49110ba4f2"",
                    ""path"": ""<Keyboard>/e"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""MoveToNextBuilding"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""39965ba7-c3ab-46e6-8006-98520d41b2e7"",
                    ""path"": ""<Keyboard>/q"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""MoveToPrevBuilding"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""5cdc41d2-40e2-44b2-b68a-96180b35678a"",
                    ""path"": ""<Keyboard>/r"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""RecipesPopup"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""bec4a96b-d979-4fe9-a0d7-a8772cc4ba88"",
                    ""path"": ""<Keyboard>/g"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""OrdersPopup"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""29f8ef16-f9a3-43ce-9029-1acbf22f4d74"",
                    ""path"": ""<Keyboard>/t"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""TradeRoutesPopup"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""c9193e83-f07c-48fd-8e7b-f0dcb35f6283"",
                    ""path"": ""<Keyboard>/enter"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""ContinueTutorial"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""6444c7e7-ffc2-4f2e-87ee-fe22948ac17a"",
                    ""path"": ""<Keyboard>/q"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""BlightOverlay"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""cfffa637-86d7-4c94-9bf2-c4893d211aa8"",
                    ""path"": ""<Keyboard>/anyShift"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""InputModifierMore"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""f9b2ec1b-c128-4add-b531-7ec53ae236b4"",
                    ""path"": ""<Keyboard>/anyAlt"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""InputModifierAlternative"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""91a9b4c4-78b7-4c8b-89aa-30528dd015a7"",
                    ""path"": ""<Keyboard>/anyCtrl"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": ""KeyboardMouse"",
                    ""action"": ""InputModifierControl"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""62698948-538c-4b1b-8a80-dfb3dd28dc39"",
                    ""path"": ""<Keyboard>/ctrl"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""RemovalButton"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""903ff9e7-3b17-4b49-85db-1d3f7a50a4f9"",
                    ""path"": ""<Keyboard>/c"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""MarkingTrees"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""5f46679b-cf18-4311-b4f7-132cece23429"",
                    ""path"": ""<Keyboard>/c"",
                    ""interactions"": """",
                    ""processors"": """",
                    ""groups"": """",
                    ""action"": ""ClearingTreesMarking"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                }
            ]
        }
    ],
    ""controlSchemes"": [
        {
            ""name"": ""KeyboardMouse"",
            ""bindingGroup"": ""KeyboardMouse"",
            ""devices"": [
                {
                    ""devicePath"": ""<Keyboard>"",
                    ""isOptional"": false,
                    ""isOR"": false
                },
                {
                    ""devicePath"": ""<Mouse>"",
                    ""isOptional"": false,
                    ""isOR"": false
                }
            ]
        },
        {
            ""name"": ""Gamepad"",
            ""bindingGroup"": ""Gamepad"",
            ""devices"": [
                {
                    ""devicePath"": ""<Gamepad>"",
                    ""isOptional"": false,
                    ""isOR"": false
                }
            ]
        },
        {
            ""name"": ""GamepadInputScheme"",
            ""bindingGroup"": ""GamepadInputScheme"",
            ""devices"": [
                {
                    ""devicePath"": ""<Gamepad>"",
                    ""isOptional"": false,
                    ""isOR"": false
                }
            ]
        },
        {
            ""name"": ""RecordMode"",
            ""bindingGroup"": ""RecordMode"",
            ""devices"": [
                {
                    ""devicePath"": ""<Keyboard>"",
                    ""isOptional"": false,
                    ""isOR"": false
                }
            ]
        },
        {
            ""name"": ""Dev"",
            ""bindingGroup"": ""Dev"",
            ""devices"": [
                {
                    ""devicePath"": ""<Keyboard>"",
                    ""isOptional"": false,
                    ""isOR"": false
                }
            ]
        }
    ]
}");
            // Default
            m_Default = asset.FindActionMap("Default", throwIfNotFound: true);
            // Camera forward has three bindings: <Keyboard>/w in the KeyboardMouse group, plus
            // <Mouse>/forward and <Keyboard>/upArrow with an empty group. Its initialStateCheck is
            // true, so a bound key already down when the map is enabled can trigger it at once
            // instead of waiting for the next press. The lookup string keeps the space from the
            // JSON name; the field and property names drop it.
            m_Default_Cameraforward = m_Default.FindAction("Camera forward", throwIfNotFound: true);
            // Camera backward mirrors forward: <Keyboard>/s in KeyboardMouse, <Mouse>/backward and
            // <Keyboard>/downArrow with no group, and initialStateCheck true. Forward and backward
            // are separate buttons rather than one composite axis, so holding W and S together
            // produces two independent callback streams that the handlers have to combine
            // themselves.
            m_Default_Camerabackward = m_Default.FindAction("Camera backward", throwIfNotFound: true);
            // Camera left binds <Keyboard>/a in KeyboardMouse plus <Mouse>/left and
            // <Keyboard>/leftArrow with empty groups, and checks initial state. None of the
            // bindings in this map is a composite, so every bound control feeds its action
            // directly as a button press and release.
            m_Default_Cameraleft = m_Default.FindAction("Camera left", throwIfNotFound: true);
            // Camera right binds <Keyboard>/d in KeyboardMouse plus <Mouse>/right and
            // <Keyboard>/rightArrow with empty groups, with initialStateCheck true.
            // <Keyboard>/rightArrow also appears as the sole binding of ResetRecipesPopup, so that
            // one key is bound in two actions.
            m_Default_Cameraright = m_Default.FindAction("Camera right", throwIfNotFound: true);
            // Camera sprint has a single binding, <Keyboard>/shift in KeyboardMouse, with
            // initialStateCheck true. The same path is also the first binding of Time faster, and
            // InputModifierMore binds <Keyboard>/anyShift. Changing this key therefore means
            // checking those two actions as well.
            m_Default_Camerasprint = m_Default.FindAction("Camera sprint", throwIfNotFound: true);
            // Camera reset binds only <Keyboard>/r in KeyboardMouse and checks initial state.
            // RecipesPopup binds <Keyboard>/r too, with no group and without the initial state
            // check, so the two actions react differently to an R already held when the map is
            // enabled.
            m_Default_Camerareset = m_Default.FindAction("Camera reset", throwIfNotFound: true);
            // Cancel binds <Keyboard>/escape in KeyboardMouse with initialStateCheck true. It has
            // no gamepad binding, so under the Gamepad or GamepadInputScheme schemes nothing in
            // this JSON actuates it.
            m_Default_Cancel = m_Default.FindAction("Cancel", throwIfNotFound: true);
            // Race highlight binds <Keyboard>/capsLock in KeyboardMouse and checks initial state.
            // The field spells the name Racehighlight while the DefaultActions property spells it
            // RaceHighlight; both refer to the one action found here.
            m_Default_Racehighlight = m_Default.FindAction("Race highlight", throwIfNotFound: true);
            // Pause binds <Keyboard>/space in KeyboardMouse with initialStateCheck true. A Space
            // key held while the map is being enabled can therefore fire it immediately, without
            // waiting for the next press.
            m_Default_Pause = m_Default.FindAction("Pause", throwIfNotFound: true);
            // Time faster has two KeyboardMouse bindings, <Keyboard>/shift and <Keyboard>/2, and
            // checks initial state; either control actuates the button. <Keyboard>/shift is shared
            // with Camera sprint, and <Keyboard>/2 is also a binding of GameSpeed2.
            m_Default_Timefaster = m_Default.FindAction("Time faster", throwIfNotFound: true);
            // Time slower pairs <Keyboard>/ctrl and <Keyboard>/1, both in KeyboardMouse, with
            // initialStateCheck true. <Keyboard>/ctrl also drives RemovalButton and <Keyboard>/1
            // also drives GameSpeed1, while InputModifierControl binds <Keyboard>/anyCtrl.
            m_Default_Timeslower = m_Default.FindAction("Time slower", throwIfNotFound: true);
            // Building rotation mixes devices within one scheme: <Keyboard>/leftCtrl and
            // <Mouse>/rightButton, both in KeyboardMouse. That scheme lists keyboard and mouse as
            // required devices, so the two bindings sit side by side under one group.
            // initialStateCheck is true.
            m_Default_Buildingrotation = m_Default.FindAction("Building rotation", throwIfNotFound: true);
            // Screenshot binds only <Keyboard>/printScreen in KeyboardMouse, with
            // initialStateCheck true. It has no gamepad binding.
            m_Default_Screenshot = m_Default.FindAction("Screenshot", throwIfNotFound: true);
            // HideUI's single binding is <Keyboard>/tab in KeyboardMouse with a Hold interaction.
            // Its initialStateCheck is explicitly false, so a Tab already held at enable time is
            // ignored until it is pressed again. RainpunkOverlay also binds <Keyboard>/tab,
            // without an interaction. A short tap therefore performs that action, while HideUI
            // only starts and needs the full hold to perform.
            m_Default_HideUI = m_Default.FindAction("HideUI", throwIfNotFound: true);
            // RecordMode binds <Keyboard>/p in the RecordMode group, whose scheme requires only a
            // keyboard. Its initialStateCheck is false, so only a fresh press after enabling
            // counts.
            m_Default_RecordMode = m_Default.FindAction("RecordMode", throwIfNotFound: true);
            // TimelapsRecordMode binds <Keyboard>/o in the same RecordMode group, with
            // initialStateCheck false. The lookup string must match the JSON spelling exactly, and
            // so must the field, property and callback names built from it.
            m_Default_TimelapsRecordMode = m_Default.FindAction("TimelapsRecordMode", throwIfNotFound: true);
            // DevSave has a binding named Dev on <Gamepad>/leftStickPress with a MultiTap
            // interaction in GamepadInputScheme, and <Keyboard>/f5 in the Dev group. With
            // MultiTap's default of two taps, one stick click only starts the action and a quick
            // second click performs it. <Keyboard>/f5 also appears under DevLoad5 and DevUI4.
            m_Default_DevSave = m_Default.FindAction("DevSave", throwIfNotFound: true);
            // DevLoad1 binds <Keyboard>/f1 in Dev and, under a binding also named Dev,
            // <Gamepad>/leftStickPress in GamepadInputScheme with no interaction. That plain stick
            // binding performs on an ordinary press, unlike DevSave's MultiTap on the same
            // control. <Keyboard>/f1 is bound nowhere else in the map.
            m_Default_DevLoad1 = m_Default.FindAction("DevLoad1", throwIfNotFound: true);
            // DevLoad2 binds <Keyboard>/f2 in the Dev group with initialStateCheck true.
            // DevController binds the same key with an empty group, so F2 appears in two actions
            // whose bindings differ only in group.
            m_Default_DevLoad2 = m_Default.FindAction("DevLoad2", throwIfNotFound: true);
            // DevLoad3 binds <Keyboard>/f3 in Dev, and checks initial state. DevRec binds
            // <Keyboard>/f3 as well, with no group.
            m_Default_DevLoad3 = m_Default.FindAction("DevLoad3", throwIfNotFound: true);
            // DevLoad4 binds <Keyboard>/f4 in the Dev group with initialStateCheck true. It is the
            // only action bound to that key, and it has no gamepad binding.
            m_Default_DevLoad4 = m_Default.FindAction("DevLoad4", throwIfNotFound: true);
            // DevLoad5 binds <Keyboard>/f5 in Dev with initialStateCheck true. F5 is bound three
            // times in this map: to DevSave in Dev, to this action in Dev, and to DevUI4 with no
            // group.
            m_Default_DevLoad5 = m_Default.FindAction("DevLoad5", throwIfNotFound: true);
            // DevLoad6 binds <Keyboard>/f6 in the Dev group. DevSeasonRewardsButton also binds
            // <Keyboard>/f6 in Dev, so the Dev scheme alone does not separate these two.
            m_Default_DevLoad6 = m_Default.FindAction("DevLoad6", throwIfNotFound: true);
            // DevLoad7 binds <Keyboard>/f7 in Dev with initialStateCheck true. DevNextSeason's
            // keyboard binding is also <Keyboard>/f7 in Dev.
            m_Default_DevLoad7 = m_Default.FindAction("DevLoad7", throwIfNotFound: true);
            // DevLoad8 binds <Keyboard>/f8 in the Dev group, checking initial state; no other
            // action uses that key.
            m_Default_DevLoad8 = m_Default.FindAction("DevLoad8", throwIfNotFound: true);
            // DevLoad9 binds <Keyboard>/f9 in the Dev group with initialStateCheck true; it is
            // that key's only binding in the map.
            m_Default_DevLoad9 = m_Default.FindAction("DevLoad9", throwIfNotFound: true);
            // DevLoad10 binds <Keyboard>/f10 in Dev and checks initial state. Load actions one to
            // nine use F1 to F9 in order, and this tenth takes F10.
            m_Default_DevLoad10 = m_Default.FindAction("DevLoad10", throwIfNotFound: true);
            // DevUI1 binds <Keyboard>/f11 in the Dev group with initialStateCheck true. DevUI6
            // binds the same key with an empty group.
            m_Default_DevUI1 = m_Default.FindAction("DevUI1", throwIfNotFound: true);
            // DevUI2 binds <Keyboard>/f12 in Dev, checking initial state. DevUI7 binds
            // <Keyboard>/f12 too, without a group.
            m_Default_DevUI2 = m_Default.FindAction("DevUI2", throwIfNotFound: true);
            // DevUI3 has one binding, <Gamepad>/leftStickPress in GamepadInputScheme, with two
            // interactions: MultiTap(tapTime=0.1) followed by Hold. The tapTime of 0.1 means each
            // press must be released within a tenth of a second to count as a tap. A longer press
            // can instead be taken up by the Hold interaction. It has no keyboard binding.
            m_Default_DevUI3 = m_Default.FindAction("DevUI3", throwIfNotFound: true);
            // DevUI4 binds <Keyboard>/f5 with an empty group and initialStateCheck true. This is
            // the third action on F5 after DevSave and DevLoad5, and the only one of the three
            // outside the Dev group.
            m_Default_DevUI4 = m_Default.FindAction("DevUI4", throwIfNotFound: true);
            // DevUI5 binds <Keyboard>/6 with no group, checking initial state. The number keys 1
            // to 4 go to the GameSpeed actions, and 6 is used only here.
            m_Default_DevUI5 = m_Default.FindAction("DevUI5", throwIfNotFound: true);
            // DevUI6 binds <Keyboard>/f11 with an empty group and initialStateCheck true,
            // duplicating DevUI1's key but outside the Dev group.
            m_Default_DevUI6 = m_Default.FindAction("DevUI6", throwIfNotFound: true);
            // DevUI7 binds <Keyboard>/f12 with an empty group and checks initial state; DevUI2
            // holds the Dev-group binding on the same key.
            m_Default_DevUI7 = m_Default.FindAction("DevUI7", throwIfNotFound: true);
            // DevController binds <Keyboard>/f2 with no group and initialStateCheck true. Despite
            // its name, this JSON gives it no gamepad binding.
            m_Default_DevController = m_Default.FindAction("DevController", throwIfNotFound: true);
            // DevRec binds <Keyboard>/f3 with no group and checks initial state; DevLoad3 binds
            // the same key in the Dev group.
            m_Default_DevRec = m_Default.FindAction("DevRec", throwIfNotFound: true);
            // DevUIAll binds <Gamepad>/leftStickPress with an empty group and no interaction, with
            // initialStateCheck true. The same stick press is also bound, with various
            // interactions and groups, in DevSave, DevLoad1, DevUI3, CameraRotateRight,
            // CameraRotateLeft and MoveBuilding.
            m_Default_DevUIAll = m_Default.FindAction("DevUIAll", throwIfNotFound: true);
            // AnyKeyboard binds <Keyboard>/anyKey in KeyboardMouse with initialStateCheck true.
            // That control is actuated while any key is down, so this action reacts to every key,
            // including those bound to the actions above.
            m_Default_AnyKeyboard = m_Default.FindAction("AnyKeyboard", throwIfNotFound: true);
            // CameraRotateRight binds <Gamepad>/leftStickPress in the Gamepad group, the only
            // group named Gamepad. Its JSON entry has no initialStateCheck, and for a button
            // action that means no check, so it waits for a fresh press. It has no keyboard
            // binding.
            m_Default_CameraRotateRight = m_Default.FindAction("CameraRotateRight", throwIfNotFound: true);
            // CameraRotateLeft has the identical binding to CameraRotateRight:
            // <Gamepad>/leftStickPress in the Gamepad group, no interaction and no initial state
            // check. Nothing in the bindings separates the two.
            m_Default_CameraRotateLeft = m_Default.FindAction("CameraRotateLeft", throwIfNotFound: true);
            // MoveBuilding is the third action bound plainly to <Gamepad>/leftStickPress in the
            // Gamepad group, alongside the two rotate actions, and like them it omits
            // initialStateCheck.
            m_Default_MoveBuilding = m_Default.FindAction("MoveBuilding", throwIfNotFound: true);
            // ResetRecipesPopup binds <Keyboard>/rightArrow with an empty group and no initial
            // state check. Camera right also binds that arrow key.
            m_Default_ResetRecipesPopup = m_Default.FindAction("ResetRecipesPopup", throwIfNotFound: true);
            // DevNextSeason binds <Keyboard>/f7 in Dev and <Gamepad>/leftTrigger with a MultiTap
            // interaction and no group. The trigger is an analog control, so as a button it counts
            // as pressed once it crosses the press point, and it needs repeated quick presses to
            // perform.
            m_Default_DevNextSeason = m_Default.FindAction("DevNextSeason", throwIfNotFound: true);
            // DevReputationButton has one binding, named Dev, on <Gamepad>/leftShoulder with
            // MultiTap and an empty group. GameSpeed3 binds the same shoulder button without an
            // interaction, so a single press performs that action while this one only starts.
            m_Default_DevReputationButton = m_Default.FindAction("DevReputationButton", throwIfNotFound: true);
            // DevSeasonRewardsButton's only binding is named Dev and maps <Keyboard>/f6 in the Dev
            // group, the same key and group as DevLoad6. It omits initialStateCheck.
            m_Default_DevSeasonRewardsButton = m_Default.FindAction("DevSeasonRewardsButton", throwIfNotFound: true);
            // SubmitReport binds <Keyboard>/enter with no group and no initial state check.
            // ContinueTutorial is bound to Enter in exactly the same way.
            m_Default_SubmitReport = m_Default.FindAction("SubmitReport", throwIfNotFound: true);
            // GameSpeed1 binds <Gamepad>/dpad/right with an empty group and <Keyboard>/1 in
            // KeyboardMouse. <Keyboard>/1 is also one of Time slower's bindings.
            m_Default_GameSpeed1 = m_Default.FindAction("GameSpeed1", throwIfNotFound: true);
            // GameSpeed2 binds <Gamepad>/dpad/up with no group and <Keyboard>/2 in KeyboardMouse;
            // the 2 key also drives Time faster.
            m_Default_GameSpeed2 = m_Default.FindAction("GameSpeed2", throwIfNotFound: true);
            // GameSpeed3 binds <Gamepad>/leftShoulder with no group and <Keyboard>/3 in
            // KeyboardMouse. The shoulder button carries no interaction here, unlike
            // DevReputationButton's MultiTap binding on it.
            m_Default_GameSpeed3 = m_Default.FindAction("GameSpeed3", throwIfNotFound: true);
            // GameSpeed4 binds <Gamepad>/dpad/down with no group and <Keyboard>/4 in
            // KeyboardMouse. Unlike GameSpeed1 to 3, its initialStateCheck is true, so a key or
            // d-pad direction already held at enable time can trigger it.
            m_Default_GameSpeed4 = m_Default.FindAction("GameSpeed4", throwIfNotFound: true);
            // Confirm binds <Keyboard>/leftAlt with an empty group and no initial state check.
            // InputModifierAlternative binds <Keyboard>/anyAlt, so a left Alt press can reach both
            // actions.
            m_Default_Confirm = m_Default.FindAction("Confirm", throwIfNotFound: true);
            // DevConsole binds <Gamepad>/select with MultiTap(tapTime=0.15) and no group, and its
            // initialStateCheck is true. Each press must be released within 0.15 seconds to count
            // as a tap, and a single press only starts the action.
            m_Default_DevConsole = m_Default.FindAction("DevConsole", throwIfNotFound: true);
            // ContinuousConstruction binds <Mouse>/leftButton in KeyboardMouse and <Gamepad>/x
            // with no group. It omits initialStateCheck, so a button held while enabling does not
            // count until it is pressed again.
            m_Default_ContinuousConstruction = m_Default.FindAction("ContinuousConstruction", throwIfNotFound: true);
            // HighlightResources binds <Gamepad>/y plainly, and <Gamepad>/rightTrigger with
            // Press(pressPoint=0.6) then MultiTap, both without a group. The Press interaction
            // makes the trigger count only once it is pushed past 0.6 of its travel.
            m_Default_HighlightResources = m_Default.FindAction("HighlightResources", throwIfNotFound: true);
            // HighlightRecipes binds <Keyboard>/f with no group and <Gamepad>/rightTrigger with
            // Hold(pressPoint=0.6). The same trigger thus feeds two actions: pushed past 0.6 and
            // released it serves HighlightResources, while kept past 0.6 for the hold time it
            // performs this one.
            m_Default_HighlightRecipes = m_Default.FindAction("HighlightRecipes", throwIfNotFound: true);
            // RainpunkOverlay binds <Keyboard>/tab with no group and no interaction. It therefore
            // performs on a plain Tab press, whereas HideUI on the same key needs a hold.
            m_Default_RainpunkOverlay = m_Default.FindAction("RainpunkOverlay", throwIfNotFound: true);
            // MoveToNextBuilding binds <Keyboard>/e with an empty group and no initial state
            // check; it has no gamepad binding.
            m_Default_MoveToNextBuilding = m_Default.FindAction("MoveToNextBuilding", throwIfNotFound: true);
            // MoveToPrevBuilding binds <Keyboard>/q with an empty group. BlightOverlay also binds
            // <Keyboard>/q, so Q appears in both actions.
            m_Default_MoveToPrevBuilding = m_Default.FindAction("MoveToPrevBuilding", throwIfNotFound: true);
            // RecipesPopup binds <Keyboard>/r with no group. Camera reset holds the other binding
            // on R, in the KeyboardMouse group.
            m_Default_RecipesPopup = m_Default.FindAction("RecipesPopup", throwIfNotFound: true);
            // OrdersPopup binds <Keyboard>/g with an empty group and no initial state check; G is
            // used nowhere else.
            m_Default_OrdersPopup = m_Default.FindAction("OrdersPopup", throwIfNotFound: true);
            // TradeRoutesPopup binds <Keyboard>/t with no group; T is not bound to any other
            // action in the map.
            m_Default_TradeRoutesPopup = m_Default.FindAction("TradeRoutesPopup", throwIfNotFound: true);
            // ContinueTutorial binds <Keyboard>/enter with an empty group, the same binding
            // SubmitReport has.
            m_Default_ContinueTutorial = m_Default.FindAction("ContinueTutorial", throwIfNotFound: true);
            // BlightOverlay binds <Keyboard>/q with no group, sharing the key with
            // MoveToPrevBuilding.
            m_Default_BlightOverlay = m_Default.FindAction("BlightOverlay", throwIfNotFound: true);
            // InputModifierMore binds <Keyboard>/anyShift in KeyboardMouse and omits
            // initialStateCheck. A Shift already held when the map is enabled is not reported
            // until it is released and pressed again.
            m_Default_InputModifierMore = m_Default.FindAction("InputModifierMore", throwIfNotFound: true);
            // InputModifierAlternative binds <Keyboard>/anyAlt in KeyboardMouse, with no initial
            // state check.
            m_Default_InputModifierAlternative = m_Default.FindAction("InputModifierAlternative", throwIfNotFound: true);
            // InputModifierControl binds <Keyboard>/anyCtrl in KeyboardMouse, again without an
            // initial state check, alongside the Ctrl bindings of Time slower, Building rotation
            // and RemovalButton.
            m_Default_InputModifierControl = m_Default.FindAction("InputModifierControl", throwIfNotFound: true);
            // RemovalButton binds <Keyboard>/ctrl with no group; Time slower's first binding uses
            // the same path in KeyboardMouse.
            m_Default_RemovalButton = m_Default.FindAction("RemovalButton", throwIfNotFound: true);
            // MarkingTrees binds <Keyboard>/c with an empty group and no initial state check.
            m_Default_MarkingTrees = m_Default.FindAction("MarkingTrees", throwIfNotFound: true);
            // ClearingTreesMarking has the same single binding as MarkingTrees, <Keyboard>/c with
            // no group. Nothing in the bindings tells the two apart.
            m_Default_ClearingTreesMarking = m_Default.FindAction("ClearingTreesMarking", throwIfNotFound: true);
        }

        /// <summary>
        /// Destroys the asset built by the constructor. The cached InputAction fields keep their
        /// references, so neither this wrapper nor any DefaultActions copy made from it should be
        /// used afterwards.
        /// </summary>
        public void Dispose()
        {
            // Object.Destroy takes effect at the end of the current frame rather than at once.
            // Handlers attached through SetCallbacks are not detached by this call.
            UnityEngine.Object.Destroy(asset);
        }

        /// <summary>
        /// Forwards to the asset's device list, which limits the devices its bindings may resolve
        /// against. Assigning a new list makes the asset re-resolve its bindings against just those
        /// devices.
        /// </summary>
        public ReadOnlyArray<InputDevice> devices
        {
            get => asset.devices;
            set => asset.devices = value;
        }

        /// <summary>
        /// Returns the five schemes parsed from the JSON. There is no setter, so the set changes
        /// only by editing the embedded definition.
        /// </summary>
        public ReadOnlyArray<InputControlScheme> controlSchemes => asset.controlSchemes;

        /// <summary>
        /// True only when the action belongs to this instance's asset. An action with the same name
        /// from another InputConfig instance is a different object and yields false, because each
        /// constructor call parses its own asset.
        /// </summary>
        public bool Contains(InputAction action)
        {
            return asset.Contains(action);
        }

        /// <summary>
        /// Walks every action of every map in the asset, so with the single Default map it yields
        /// the 69 actions cached below.
        /// </summary>
        public IEnumerator<InputAction> GetEnumerator()
        {
            return asset.GetEnumerator();
        }

        /// <summary>
        /// Explicit implementation of the non-generic IEnumerable, which
        /// IEnumerable&lt;InputAction&gt; requires. It returns the same enumerator as the public
        /// method, so both views give the same actions.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Enables every map in the asset, which here is only Default. Disabled actions report no
        /// phase changes, so SetCallbacks handlers stay silent until this or DefaultActions.Enable
        /// runs.
        /// </summary>
        public void Enable()
        {
            asset.Enable();
        }

        /// <summary>
        /// Disables every map in the asset. Callbacks registered through SetCallbacks stay
        /// subscribed and resume after the next Enable. An action that is in progress when disabled
        /// is cancelled, so its handler can receive a canceled call here.
        /// </summary>
        public void Disable()
        {
            asset.Disable();
        }
        /// <summary>
        /// Bindings of every map in the asset, which with one map are the entries of the JSON
        /// bindings array, including those with an empty group.
        /// </summary>
        public IEnumerable<InputBinding> bindings => asset.bindings;

        /// <summary>
        /// Searches the asset by name or id. A miss returns null unless throwIfNotFound is true,
        /// the opposite default to the constructor's lookups. A name written as Default/Pause names
        /// the map explicitly.
        /// </summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            return asset.FindAction(actionNameOrId, throwIfNotFound);
        }

        /// <summary>
        /// Searches the asset for a binding matching the non-empty fields of bindingMask. It
        /// returns the index of that binding within the owning action's bindings and hands the
        /// action back through the out parameter; with no match the result is -1. For example, a
        /// mask with path &lt;Keyboard&gt;/f5 matches bindings in DevSave, DevLoad5 and DevUI4, yet
        /// only one action comes back.
        /// </summary>
        public int FindBinding(InputBinding bindingMask, out InputAction action)
        {
            return asset.FindBinding(bindingMask, out action);
        }

        // Default
        private readonly InputActionMap m_Default;
        /// <summary>
        /// The object last passed to SetCallbacks, or null. It lives on the wrapper rather than in
        /// DefaultActions, so every copy of that struct reads and replaces the same value.
        /// SetCallbacks needs it to unsubscribe the previous object's handlers before attaching new
        /// ones.
        /// </summary>
        private IDefaultActions m_DefaultActionsCallbackInterface;
        /// <summary>
        /// One cached action per JSON entry, each assigned once in the constructor. Field names
        /// drop the spaces of names like Camera forward and keep the JSON's casing, while the
        /// DefaultActions properties use their own capitalisation. A renamed action therefore needs
        /// the JSON, the lookup string, the field, the property and both SetCallbacks blocks
        /// changed together.
        /// </summary>
        private readonly InputAction m_Default_Cameraforward;
        private readonly InputAction m_Default_Camerabackward;
        private readonly InputAction m_Default_Cameraleft;
        private readonly InputAction m_Default_Cameraright;
        private readonly InputAction m_Default_Camerasprint;
        private readonly InputAction m_Default_Camerareset;
        private readonly InputAction m_Default_Cancel;
        private readonly InputAction m_Default_Racehighlight;
        private readonly InputAction m_Default_Pause;
        private readonly InputAction m_Default_Timefaster;
        private readonly InputAction m_Default_Timeslower;
        private readonly InputAction m_Default_Buildingrotation;
        private readonly InputAction m_Default_Screenshot;
        private readonly InputAction m_Default_HideUI;
        private readonly InputAction m_Default_RecordMode;
        private readonly InputAction m_Default_TimelapsRecordMode;
        private readonly InputAction m_Default_DevSave;
        private readonly InputAction m_Default_DevLoad1;
        private readonly InputAction m_Default_DevLoad2;
        private readonly InputAction m_Default_DevLoad3;
        private readonly InputAction m_Default_DevLoad4;
        private readonly InputAction m_Default_DevLoad5;
        private readonly InputAction m_Default_DevLoad6;
        private readonly InputAction m_Default_DevLoad7;
        private readonly InputAction m_Default_DevLoad8;
        private readonly InputAction m_Default_DevLoad9;
        private readonly InputAction m_Default_DevLoad10;
        private readonly InputAction m_Default_DevUI1;
        private readonly InputAction m_Default_DevUI2;
        private readonly InputAction m_Default_DevUI3;
        private readonly InputAction m_Default_DevUI4;
        private readonly InputAction m_Default_DevUI5;
        private readonly InputAction m_Default_DevUI6;
        private readonly InputAction m_Default_DevUI7;
        private readonly InputAction m_Default_DevController;
        private readonly InputAction m_Default_DevRec;
        private readonly InputAction m_Default_DevUIAll;
        private readonly InputAction m_Default_AnyKeyboard;
        private readonly InputAction m_Default_CameraRotateRight;
        private readonly InputAction m_Default_CameraRotateLeft;
        private readonly InputAction m_Default_MoveBuilding;
        private readonly InputAction m_Default_ResetRecipesPopup;
        private readonly InputAction m_Default_DevNextSeason;
        private readonly InputAction m_Default_DevReputationButton;
        private readonly InputAction m_Default_DevSeasonRewardsButton;
        private readonly InputAction m_Default_SubmitReport;
        private readonly InputAction m_Default_GameSpeed1;
        private readonly InputAction m_Default_GameSpeed2;
        private readonly InputAction m_Default_GameSpeed3;
        private readonly InputAction m_Default_GameSpeed4;
        private readonly InputAction m_Default_Confirm;
        private readonly InputAction m_Default_DevConsole;
        private readonly InputAction m_Default_ContinuousConstruction;
        private readonly InputAction m_Default_HighlightResources;
        private readonly InputAction m_Default_HighlightRecipes;
        private readonly InputAction m_Default_RainpunkOverlay;
        private readonly InputAction m_Default_MoveToNextBuilding;
        private readonly InputAction m_Default_MoveToPrevBuilding;
        private readonly InputAction m_Default_RecipesPopup;
        private readonly InputAction m_Default_OrdersPopup;
        private readonly InputAction m_Default_TradeRoutesPopup;
        private readonly InputAction m_Default_ContinueTutorial;
        private readonly InputAction m_Default_BlightOverlay;
        private readonly InputAction m_Default_InputModifierMore;
        private readonly InputAction m_Default_InputModifierAlternative;
        private readonly InputAction m_Default_InputModifierControl;
        private readonly InputAction m_Default_RemovalButton;
        private readonly InputAction m_Default_MarkingTrees;
        private readonly InputAction m_Default_ClearingTreesMarking;
        /// <summary>
        /// A value type holding only a reference to its InputConfig, so copies are interchangeable:
        /// enabling, disabling and callback registration all act on state inside that wrapper. A
        /// default-constructed instance has a null wrapper, so any member would throw a
        /// NullReferenceException.
        /// </summary>
        public struct DefaultActions
        {
            private @InputConfig m_Wrapper;
            public DefaultActions(@InputConfig wrapper) { m_Wrapper = wrapper; }
            /// <summary>
            /// Each property reads the wrapper's cached field on every access and returns the same
            /// InputAction object the constructor found. CameraForward maps to the JSON action
            /// Camera forward, and so on down the list.
            /// </summary>
            public InputAction @CameraForward => m_Wrapper.m_Default_Cameraforward;
            public InputAction @CameraBackward => m_Wrapper.m_Default_Camerabackward;
            public InputAction @CameraLeft => m_Wrapper.m_Default_Cameraleft;
            public InputAction @CameraRight => m_Wrapper.m_Default_Cameraright;
            public InputAction @CameraSprint => m_Wrapper.m_Default_Camerasprint;
            public InputAction @CameraReset => m_Wrapper.m_Default_Camerareset;
            public InputAction @Cancel => m_Wrapper.m_Default_Cancel;
            public InputAction @RaceHighlight => m_Wrapper.m_Default_Racehighlight;
            public InputAction @Pause => m_Wrapper.m_Default_Pause;
            public InputAction @TimeFaster => m_Wrapper.m_Default_Timefaster;
            public InputAction @TimeSlower => m_Wrapper.m_Default_Timeslower;
            public InputAction @BuildingRotation => m_Wrapper.m_Default_Buildingrotation;
            public InputAction @Screenshot => m_Wrapper.m_Default_Screenshot;
            public InputAction @HideUI => m_Wrapper.m_Default_HideUI;
            public InputAction @RecordMode => m_Wrapper.m_Default_RecordMode;
            public InputAction @TimelapsRecordMode => m_Wrapper.m_Default_TimelapsRecordMode;
            public InputAction @DevSave => m_Wrapper.m_Default_DevSave;
            public InputAction @DevLoad1 => m_Wrapper.m_Default_DevLoad1;
            public InputAction @DevLoad2 => m_Wrapper.m_Default_DevLoad2;
            public InputAction @DevLoad3 => m_Wrapper.m_Default_DevLoad3;
            public InputAction @DevLoad4 => m_Wrapper.m_Default_DevLoad4;
            public InputAction @DevLoad5 => m_Wrapper.m_Default_DevLoad5;
            public InputAction @DevLoad6 => m_Wrapper.m_Default_DevLoad6;
            public InputAction @DevLoad7 => m_Wrapper.m_Default_DevLoad7;
            public InputAction @DevLoad8 => m_Wrapper.m_Default_DevLoad8;
            public InputAction @DevLoad9 => m_Wrapper.m_Default_DevLoad9;
            public InputAction @DevLoad10 => m_Wrapper.m_Default_DevLoad10;
            public InputAction @DevUI1 => m_Wrapper.m_Default_DevUI1;
            public InputAction @DevUI2 => m_Wrapper.m_Default_DevUI2;
            public InputAction @DevUI3 => m_Wrapper.m_Default_DevUI3;
            public InputAction @DevUI4 => m_Wrapper.m_Default_DevUI4;
            public InputAction @DevUI5 => m_Wrapper.m_Default_DevUI5;
            public InputAction @DevUI6 => m_Wrapper.m_Default_DevUI6;
            public InputAction @DevUI7 => m_Wrapper.m_Default_DevUI7;
            public InputAction @DevController => m_Wrapper.m_Default_DevController;
            public InputAction @DevRec => m_Wrapper.m_Default_DevRec;
            public InputAction @DevUIAll => m_Wrapper.m_Default_DevUIAll;
            public InputAction @AnyKeyboard => m_Wrapper.m_Default_AnyKeyboard;
            public InputAction @CameraRotateRight => m_Wrapper.m_Default_CameraRotateRight;
            public InputAction @CameraRotateLeft => m_Wrapper.m_Default_CameraRotateLeft;
            public InputAction @MoveBuilding => m_Wrapper.m_Default_MoveBuilding;
            public InputAction @ResetRecipesPopup => m_Wrapper.m_Default_ResetRecipesPopup;
            public InputAction @DevNextSeason => m_Wrapper.m_Default_DevNextSeason;
            public InputAction @DevReputationButton => m_Wrapper.m_Default_DevReputationButton;
            public InputAction @DevSeasonRewardsButton => m_Wrapper.m_Default_DevSeasonRewardsButton;
            public InputAction @SubmitReport => m_Wrapper.m_Default_SubmitReport;
            public InputAction @GameSpeed1 => m_Wrapper.m_Default_GameSpeed1;
            public InputAction @GameSpeed2 => m_Wrapper.m_Default_GameSpeed2;
            public InputAction @GameSpeed3 => m_Wrapper.m_Default_GameSpeed3;
            public InputAction @GameSpeed4 => m_Wrapper.m_Default_GameSpeed4;
            public InputAction @Confirm => m_Wrapper.m_Default_Confirm;
            public InputAction @DevConsole => m_Wrapper.m_Default_DevConsole;
            public InputAction @ContinuousConstruction => m_Wrapper.m_Default_ContinuousConstruction;
            public InputAction @HighlightResources => m_Wrapper.m_Default_HighlightResources;
            public InputAction @HighlightRecipes => m_Wrapper.m_Default_HighlightRecipes;
            public InputAction @RainpunkOverlay => m_Wrapper.m_Default_RainpunkOverlay;
            public InputAction @MoveToNextBuilding => m_Wrapper.m_Default_MoveToNextBuilding;
            public InputAction @MoveToPrevBuilding => m_Wrapper.m_Default_MoveToPrevBuilding;
            public InputAction @RecipesPopup => m_Wrapper.m_Default_RecipesPopup;
            public InputAction @OrdersPopup => m_Wrapper.m_Default_OrdersPopup;
            public InputAction @TradeRoutesPopup => m_Wrapper.m_Default_TradeRoutesPopup;
            public InputAction @ContinueTutorial => m_Wrapper.m_Default_ContinueTutorial;
            public InputAction @BlightOverlay => m_Wrapper.m_Default_BlightOverlay;
            public InputAction @InputModifierMore => m_Wrapper.m_Default_InputModifierMore;
            public InputAction @InputModifierAlternative => m_Wrapper.m_Default_InputModifierAlternative;
            public InputAction @InputModifierControl => m_Wrapper.m_Default_InputModifierControl;
            public InputAction @RemovalButton => m_Wrapper.m_Default_RemovalButton;
            public InputAction @MarkingTrees => m_Wrapper.m_Default_MarkingTrees;
            public InputAction @ClearingTreesMarking => m_Wrapper.m_Default_ClearingTreesMarking;
            /// <summary>
            /// Enables only the Default map. That map holds every action in the asset, so here it
            /// reaches the same actions as InputConfig.Enable.
            /// </summary>
            public void Enable() { m_Wrapper.m_Default.Enable(); }
            /// <summary>
            /// Disables only the Default map; handlers registered through SetCallbacks stay
            /// attached.
            /// </summary>
            public void Disable() { m_Wrapper.m_Default.Disable(); }
            /// <summary>
            /// Replaces the single callback object for all 69 actions. The previous object's
            /// handlers are detached first, the new one is stored, and then its methods are
            /// attached to started, performed and canceled of each action. Passing null only
            /// detaches. Passing the same object again detaches and reattaches it, so it is never
            /// subscribed twice through this method. Handlers that other code added directly to the
            /// action events are left in place.
            /// </summary>
            public void SetCallbacks(IDefaultActions instance)
            {
                // On first use no object is stored yet. Building the method groups from a null
                // field would throw, so the removal block runs only when an object was recorded.
                if (m_Wrapper.m_DefaultActionsCallbackInterface != null)
                {
                    // Removal builds a delegate from the stored object and its method, which
                    // compares equal to the one added earlier, so exactly that handler is taken
                    // off each event. The pairing holds only while the stored field is still the
                    // object whose handlers were attached.
                    @CameraForward.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraForward;
                    @CameraForward.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraForward;
                    @CameraForward.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraForward;
                    @CameraBackward.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraBackward;
                    @CameraBackward.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraBackward;
                    @CameraBackward.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraBackward;
                    @CameraLeft.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraLeft;
                    @CameraLeft.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraLeft;
                    @CameraLeft.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraLeft;
                    @CameraRight.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRight;
                    @CameraRight.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRight;
                    @CameraRight.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRight;
                    @CameraSprint.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraSprint;
                    @CameraSprint.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraSprint;
                    @CameraSprint.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraSprint;
                    @CameraReset.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraReset;
                    @CameraReset.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraReset;
                    @CameraReset.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraReset;
                    @Cancel.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCancel;
                    @Cancel.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCancel;
                    @Cancel.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCancel;
                    @RaceHighlight.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRaceHighlight;
                    @RaceHighlight.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRaceHighlight;
                    @RaceHighlight.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRaceHighlight;
                    @Pause.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnPause;
                    @Pause.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnPause;
                    @Pause.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnPause;
                    @TimeFaster.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimeFaster;
                    @TimeFaster.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimeFaster;
                    @TimeFaster.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimeFaster;
                    @TimeSlower.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimeSlower;
                    @TimeSlower.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimeSlower;
                    @TimeSlower.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimeSlower;
                    @BuildingRotation.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnBuildingRotation;
                    @BuildingRotation.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnBuildingRotation;
                    @BuildingRotation.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnBuildingRotation;
                    @Screenshot.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnScreenshot;
                    @Screenshot.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnScreenshot;
                    @Screenshot.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnScreenshot;
                    @HideUI.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHideUI;
                    @HideUI.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHideUI;
                    @HideUI.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHideUI;
                    @RecordMode.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRecordMode;
                    @RecordMode.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRecordMode;
                    @RecordMode.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRecordMode;
                    @TimelapsRecordMode.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimelapsRecordMode;
                    @TimelapsRecordMode.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimelapsRecordMode;
                    @TimelapsRecordMode.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTimelapsRecordMode;
                    @DevSave.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevSave;
                    @DevSave.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevSave;
                    @DevSave.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevSave;
                    @DevLoad1.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad1;
                    @DevLoad1.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad1;
                    @DevLoad1.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad1;
                    @DevLoad2.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad2;
                    @DevLoad2.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad2;
                    @DevLoad2.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad2;
                    @DevLoad3.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad3;
                    @DevLoad3.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad3;
                    @DevLoad3.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad3;
                    @DevLoad4.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad4;
                    @DevLoad4.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad4;
                    @DevLoad4.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad4;
                    @DevLoad5.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad5;
                    @DevLoad5.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad5;
                    @DevLoad5.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad5;
                    @DevLoad6.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad6;
                    @DevLoad6.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad6;
                    @DevLoad6.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad6;
                    @DevLoad7.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad7;
                    @DevLoad7.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad7;
                    @DevLoad7.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad7;
                    @DevLoad8.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad8;
                    @DevLoad8.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad8;
                    @DevLoad8.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad8;
                    @DevLoad9.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad9;
                    @DevLoad9.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad9;
                    @DevLoad9.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad9;
                    @DevLoad10.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad10;
                    @DevLoad10.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad10;
                    @DevLoad10.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevLoad10;
                    @DevUI1.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI1;
                    @DevUI1.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI1;
                    @DevUI1.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI1;
                    @DevUI2.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI2;
                    @DevUI2.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI2;
                    @DevUI2.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI2;
                    @DevUI3.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI3;
                    @DevUI3.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI3;
                    @DevUI3.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI3;
                    @DevUI4.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI4;
                    @DevUI4.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI4;
                    @DevUI4.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI4;
                    @DevUI5.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI5;
                    @DevUI5.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI5;
                    @DevUI5.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI5;
                    @DevUI6.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI6;
                    @DevUI6.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI6;
                    @DevUI6.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI6;
                    @DevUI7.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI7;
                    @DevUI7.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI7;
                    @DevUI7.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUI7;
                    @DevController.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevController;
                    @DevController.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevController;
                    @DevController.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevController;
                    @DevRec.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevRec;
                    @DevRec.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevRec;
                    @DevRec.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevRec;
                    @DevUIAll.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUIAll;
                    @DevUIAll.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUIAll;
                    @DevUIAll.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevUIAll;
                    @AnyKeyboard.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnAnyKeyboard;
                    @AnyKeyboard.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnAnyKeyboard;
                    @AnyKeyboard.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnAnyKeyboard;
                    @CameraRotateRight.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRotateRight;
                    @CameraRotateRight.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRotateRight;
                    @CameraRotateRight.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRotateRight;
                    @CameraRotateLeft.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRotateLeft;
                    @CameraRotateLeft.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRotateLeft;
                    @CameraRotateLeft.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnCameraRotateLeft;
                    @MoveBuilding.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveBuilding;
                    @MoveBuilding.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveBuilding;
                    @MoveBuilding.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveBuilding;
                    @ResetRecipesPopup.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnResetRecipesPopup;
                    @ResetRecipesPopup.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnResetRecipesPopup;
                    @ResetRecipesPopup.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnResetRecipesPopup;
                    @DevNextSeason.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevNextSeason;
                    @DevNextSeason.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevNextSeason;
                    @DevNextSeason.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevNextSeason;
                    @DevReputationButton.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevReputationButton;
                    @DevReputationButton.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevReputationButton;
                    @DevReputationButton.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevReputationButton;
                    @DevSeasonRewardsButton.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevSeasonRewardsButton;
                    @DevSeasonRewardsButton.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevSeasonRewardsButton;
                    @DevSeasonRewardsButton.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevSeasonRewardsButton;
                    @SubmitReport.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnSubmitReport;
                    @SubmitReport.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnSubmitReport;
                    @SubmitReport.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnSubmitReport;
                    @GameSpeed1.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed1;
                    @GameSpeed1.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed1;
                    @GameSpeed1.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed1;
                    @GameSpeed2.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed2;
                    @GameSpeed2.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed2;
                    @GameSpeed2.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed2;
                    @GameSpeed3.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed3;
                    @GameSpeed3.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed3;
                    @GameSpeed3.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed3;
                    @GameSpeed4.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed4;
                    @GameSpeed4.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed4;
                    @GameSpeed4.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnGameSpeed4;
                    @Confirm.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnConfirm;
                    @Confirm.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnConfirm;
                    @Confirm.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnConfirm;
                    @DevConsole.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevConsole;
                    @DevConsole.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevConsole;
                    @DevConsole.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnDevConsole;
                    @ContinuousConstruction.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnContinuousConstruction;
                    @ContinuousConstruction.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnContinuousConstruction;
                    @ContinuousConstruction.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnContinuousConstruction;
                    @HighlightResources.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHighlightResources;
                    @HighlightResources.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHighlightResources;
                    @HighlightResources.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHighlightResources;
                    @HighlightRecipes.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHighlightRecipes;
                    @HighlightRecipes.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHighlightRecipes;
                    @HighlightRecipes.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnHighlightRecipes;
                    @RainpunkOverlay.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRainpunkOverlay;
                    @RainpunkOverlay.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRainpunkOverlay;
                    @RainpunkOverlay.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRainpunkOverlay;
                    @MoveToNextBuilding.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveToNextBuilding;
                    @MoveToNextBuilding.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveToNextBuilding;
                    @MoveToNextBuilding.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveToNextBuilding;
                    @MoveToPrevBuilding.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveToPrevBuilding;
                    @MoveToPrevBuilding.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveToPrevBuilding;
                    @MoveToPrevBuilding.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMoveToPrevBuilding;
                    @RecipesPopup.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRecipesPopup;
                    @RecipesPopup.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRecipesPopup;
                    @RecipesPopup.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRecipesPopup;
                    @OrdersPopup.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnOrdersPopup;
                    @OrdersPopup.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnOrdersPopup;
                    @OrdersPopup.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnOrdersPopup;
                    @TradeRoutesPopup.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTradeRoutesPopup;
                    @TradeRoutesPopup.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTradeRoutesPopup;
                    @TradeRoutesPopup.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnTradeRoutesPopup;
                    @ContinueTutorial.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnContinueTutorial;
                    @ContinueTutorial.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnContinueTutorial;
                    @ContinueTutorial.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnContinueTutorial;
                    @BlightOverlay.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnBlightOverlay;
                    @BlightOverlay.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnBlightOverlay;
                    @BlightOverlay.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnBlightOverlay;
                    @InputModifierMore.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierMore;
                    @InputModifierMore.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierMore;
                    @InputModifierMore.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierMore;
                    @InputModifierAlternative.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierAlternative;
                    @InputModifierAlternative.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierAlternative;
                    @InputModifierAlternative.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierAlternative;
                    @InputModifierControl.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierControl;
                    @InputModifierControl.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierControl;
                    @InputModifierControl.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnInputModifierControl;
                    @RemovalButton.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRemovalButton;
                    @RemovalButton.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRemovalButton;
                    @RemovalButton.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnRemovalButton;
                    @MarkingTrees.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMarkingTrees;
                    @MarkingTrees.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMarkingTrees;
                    @MarkingTrees.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnMarkingTrees;
                    @ClearingTreesMarking.started -= m_Wrapper.m_DefaultActionsCallbackInterface.OnClearingTreesMarking;
                    @ClearingTreesMarking.performed -= m_Wrapper.m_DefaultActionsCallbackInterface.OnClearingTreesMarking;
                    // Last of the 207 removals, three per action for 69 actions; the add block
                    // below mirrors them one for one.
                    @ClearingTreesMarking.canceled -= m_Wrapper.m_DefaultActionsCallbackInterface.OnClearingTreesMarking;
                }
                // Must follow the removal block, since that block reads this field to find the
                // previous object. Once overwritten, the old object's handlers could no longer be
                // removed through this method.
                m_Wrapper.m_DefaultActionsCallbackInterface = instance;
                // With a null argument nothing is attached, so every action is left without a
                // handler from this route.
                if (instance != null)
                {
                    // Each method receives all three phases of its action, so a handler meant to
                    // act once per press must check the phase in the callback context it receives.
                    // For a plain button with no interaction, a press produces started and then
                    // performed, and the release produces canceled.
                    @CameraForward.started += instance.OnCameraForward;
                    @CameraForward.performed += instance.OnCameraForward;
                    @CameraForward.canceled += instance.OnCameraForward;
                    @CameraBackward.started += instance.OnCameraBackward;
                    @CameraBackward.performed += instance.OnCameraBackward;
                    @CameraBackward.canceled += instance.OnCameraBackward;
                    @CameraLeft.started += instance.OnCameraLeft;
                    @CameraLeft.performed += instance.OnCameraLeft;
                    @CameraLeft.canceled += instance.OnCameraLeft;
                    @CameraRight.started += instance.OnCameraRight;
                    @CameraRight.performed += instance.OnCameraRight;
                    @CameraRight.canceled += instance.OnCameraRight;
                    @CameraSprint.started += instance.OnCameraSprint;
                    @CameraSprint.performed += instance.OnCameraSprint;
                    @CameraSprint.canceled += instance.OnCameraSprint;
                    @CameraReset.started += instance.OnCameraReset;
                    @CameraReset.performed += instance.OnCameraReset;
                    @CameraReset.canceled += instance.OnCameraReset;
                    @Cancel.started += instance.OnCancel;
                    @Cancel.performed += instance.OnCancel;
                    @Cancel.canceled += instance.OnCancel;
                    @RaceHighlight.started += instance.OnRaceHighlight;
                    @RaceHighlight.performed += instance.OnRaceHighlight;
                    @RaceHighlight.canceled += instance.OnRaceHighlight;
                    @Pause.started += instance.OnPause;
                    @Pause.performed += instance.OnPause;
                    @Pause.canceled += instance.OnPause;
                    @TimeFaster.started += instance.OnTimeFaster;
                    @TimeFaster.performed += instance.OnTimeFaster;
                    @TimeFaster.canceled += instance.OnTimeFaster;
                    @TimeSlower.started += instance.OnTimeSlower;
                    @TimeSlower.performed += instance.OnTimeSlower;
                    @TimeSlower.canceled += instance.OnTimeSlower;
                    @BuildingRotation.started += instance.OnBuildingRotation;
                    @BuildingRotation.performed += instance.OnBuildingRotation;
                    @BuildingRotation.canceled += instance.OnBuildingRotation;
                    @Screenshot.started += instance.OnScreenshot;
                    @Screenshot.performed += instance.OnScreenshot;
                    @Screenshot.canceled += instance.OnScreenshot;
                    // HideUI's only binding has a Hold interaction. Started therefore arrives when
                    // Tab is pressed, performed only once the hold time passes, and canceled when
                    // Tab is released.
                    @HideUI.started += instance.OnHideUI;
                    @HideUI.performed += instance.OnHideUI;
                    @HideUI.canceled += instance.OnHideUI;
                    @RecordMode.started += instance.OnRecordMode;
                    @RecordMode.performed += instance.OnRecordMode;
                    @RecordMode.canceled += instance.OnRecordMode;
                    @TimelapsRecordMode.started += instance.OnTimelapsRecordMode;
                    @TimelapsRecordMode.performed += instance.OnTimelapsRecordMode;
                    @TimelapsRecordMode.canceled += instance.OnTimelapsRecordMode;
                    // DevSave's stick binding uses MultiTap. The first click produces started,
                    // performed follows only after the second quick tap, and too slow a tap
                    // sequence ends in canceled.
                    @DevSave.started += instance.OnDevSave;
                    @DevSave.performed += instance.OnDevSave;
                    @DevSave.canceled += instance.OnDevSave;
                    @DevLoad1.started += instance.OnDevLoad1;
                    @DevLoad1.performed += instance.OnDevLoad1;
                    @DevLoad1.canceled += instance.OnDevLoad1;
                    @DevLoad2.started += instance.OnDevLoad2;
                    @DevLoad2.performed += instance.OnDevLoad2;
                    @DevLoad2.canceled += instance.OnDevLoad2;
                    @DevLoad3.started += instance.OnDevLoad3;
                    @DevLoad3.performed += instance.OnDevLoad3;
                    @DevLoad3.canceled += instance.OnDevLoad3;
                    @DevLoad4.started += instance.OnDevLoad4;
                    @DevLoad4.performed += instance.OnDevLoad4;
                    @DevLoad4.canceled += instance.OnDevLoad4;
                    @DevLoad5.started += instance.OnDevLoad5;
                    @DevLoad5.performed += instance.OnDevLoad5;
                    @DevLoad5.canceled += instance.OnDevLoad5;
                    @DevLoad6.started += instance.OnDevLoad6;
                    @DevLoad6.performed += instance.OnDevLoad6;
                    @DevLoad6.canceled += instance.OnDevLoad6;
                    @DevLoad7.started += instance.OnDevLoad7;
                    @DevLoad7.performed += instance.OnDevLoad7;
                    @DevLoad7.canceled += instance.OnDevLoad7;
                    @DevLoad8.started += instance.OnDevLoad8;
                    @DevLoad8.performed += instance.OnDevLoad8;
                    @DevLoad8.canceled += instance.OnDevLoad8;
                    @DevLoad9.started += instance.OnDevLoad9;
                    @DevLoad9.performed += instance.OnDevLoad9;
                    @DevLoad9.canceled += instance.OnDevLoad9;
                    @DevLoad10.started += instance.OnDevLoad10;
                    @DevLoad10.performed += instance.OnDevLoad10;
                    @DevLoad10.canceled += instance.OnDevLoad10;
                    @DevUI1.started += instance.OnDevUI1;
                    @DevUI1.performed += instance.OnDevUI1;
                    @DevUI1.canceled += instance.OnDevUI1;
                    @DevUI2.started += instance.OnDevUI2;
                    @DevUI2.performed += instance.OnDevUI2;
                    @DevUI2.canceled += instance.OnDevUI2;
                    // DevUI3's binding lists MultiTap(tapTime=0.1) and then Hold on the same stick
                    // press. Whichever interaction takes over the press decides the phases seen
                    // here, so this handler can be reached through either pattern.
                    @DevUI3.started += instance.OnDevUI3;
                    @DevUI3.performed += instance.OnDevUI3;
                    @DevUI3.canceled += instance.OnDevUI3;
                    @DevUI4.started += instance.OnDevUI4;
                    @DevUI4.performed += instance.OnDevUI4;
                    @DevUI4.canceled += instance.OnDevUI4;
                    @DevUI5.started += instance.OnDevUI5;
                    @DevUI5.performed += instance.OnDevUI5;
                    @DevUI5.canceled += instance.OnDevUI5;
                    @DevUI6.started += instance.OnDevUI6;
                    @DevUI6.performed += instance.OnDevUI6;
                    @DevUI6.canceled += instance.OnDevUI6;
                    @DevUI7.started += instance.OnDevUI7;
                    @DevUI7.performed += instance.OnDevUI7;
                    @DevUI7.canceled += instance.OnDevUI7;
                    @DevController.started += instance.OnDevController;
                    @DevController.performed += instance.OnDevController;
                    @DevController.canceled += instance.OnDevController;
                    @DevRec.started += instance.OnDevRec;
                    @DevRec.performed += instance.OnDevRec;
                    @DevRec.canceled += instance.OnDevRec;
                    @DevUIAll.started += instance.OnDevUIAll;
                    @DevUIAll.performed += instance.OnDevUIAll;
                    @DevUIAll.canceled += instance.OnDevUIAll;
                    @AnyKeyboard.started += instance.OnAnyKeyboard;
                    @AnyKeyboard.performed += instance.OnAnyKeyboard;
                    @AnyKeyboard.canceled += instance.OnAnyKeyboard;
                    @CameraRotateRight.started += instance.OnCameraRotateRight;
                    @CameraRotateRight.performed += instance.OnCameraRotateRight;
                    @CameraRotateRight.canceled += instance.OnCameraRotateRight;
                    @CameraRotateLeft.started += instance.OnCameraRotateLeft;
                    @CameraRotateLeft.performed += instance.OnCameraRotateLeft;
                    @CameraRotateLeft.canceled += instance.OnCameraRotateLeft;
                    @MoveBuilding.started += instance.OnMoveBuilding;
                    @MoveBuilding.performed += instance.OnMoveBuilding;
                    @MoveBuilding.canceled += instance.OnMoveBuilding;
                    @ResetRecipesPopup.started += instance.OnResetRecipesPopup;
                    @ResetRecipesPopup.performed += instance.OnResetRecipesPopup;
                    @ResetRecipesPopup.canceled += instance.OnResetRecipesPopup;
                    @DevNextSeason.started += instance.OnDevNextSeason;
                    @DevNextSeason.performed += instance.OnDevNextSeason;
                    @DevNextSeason.canceled += instance.OnDevNextSeason;
                    @DevReputationButton.started += instance.OnDevReputationButton;
                    @DevReputationButton.performed += instance.OnDevReputationButton;
                    @DevReputationButton.canceled += instance.OnDevReputationButton;
                    @DevSeasonRewardsButton.started += instance.OnDevSeasonRewardsButton;
                    @DevSeasonRewardsButton.performed += instance.OnDevSeasonRewardsButton;
                    @DevSeasonRewardsButton.canceled += instance.OnDevSeasonRewardsButton;
                    @SubmitReport.started += instance.OnSubmitReport;
                    @SubmitReport.performed += instance.OnSubmitReport;
                    @SubmitReport.canceled += instance.OnSubmitReport;
                    @GameSpeed1.started += instance.OnGameSpeed1;
                    @GameSpeed1.performed += instance.OnGameSpeed1;
                    @GameSpeed1.canceled += instance.OnGameSpeed1;
                    @GameSpeed2.started += instance.OnGameSpeed2;
                    @GameSpeed2.performed += instance.OnGameSpeed2;
                    @GameSpeed2.canceled += instance.OnGameSpeed2;
                    @GameSpeed3.started += instance.OnGameSpeed3;
                    @GameSpeed3.performed += instance.OnGameSpeed3;
                    @GameSpeed3.canceled += instance.OnGameSpeed3;
                    @GameSpeed4.started += instance.OnGameSpeed4;
                    @GameSpeed4.performed += instance.OnGameSpeed4;
                    @GameSpeed4.canceled += instance.OnGameSpeed4;
                    @Confirm.started += instance.OnConfirm;
                    @Confirm.performed += instance.OnConfirm;
                    @Confirm.canceled += instance.OnConfirm;
                    // DevConsole's select binding uses MultiTap with tapTime 0.15. A single press
                    // therefore arrives here as started, and a canceled follows if no quick second
                    // tap comes.
                    @DevConsole.started += instance.OnDevConsole;
                    @DevConsole.performed += instance.OnDevConsole;
                    @DevConsole.canceled += instance.OnDevConsole;
                    @ContinuousConstruction.started += instance.OnContinuousConstruction;
                    @ContinuousConstruction.performed += instance.OnContinuousConstruction;
                    @ContinuousConstruction.canceled += instance.OnContinuousConstruction;
                    // HighlightResources gets plain button phases from the Y button. From the
                    // right trigger it gets the phases of Press(pressPoint=0.6) and MultiTap, so
                    // this handler sees two different patterns depending on the control used.
                    @HighlightResources.started += instance.OnHighlightResources;
                    @HighlightResources.performed += instance.OnHighlightResources;
                    @HighlightResources.canceled += instance.OnHighlightResources;
                    // HighlightRecipes performs from the F key on press, but from the right
                    // trigger only after the Hold interaction with its 0.6 press point completes.
                    @HighlightRecipes.started += instance.OnHighlightRecipes;
                    @HighlightRecipes.performed += instance.OnHighlightRecipes;
                    @HighlightRecipes.canceled += instance.OnHighlightRecipes;
                    @RainpunkOverlay.started += instance.OnRainpunkOverlay;
                    @RainpunkOverlay.performed += instance.OnRainpunkOverlay;
                    @RainpunkOverlay.canceled += instance.OnRainpunkOverlay;
                    @MoveToNextBuilding.started += instance.OnMoveToNextBuilding;
                    @MoveToNextBuilding.performed += instance.OnMoveToNextBuilding;
                    @MoveToNextBuilding.canceled += instance.OnMoveToNextBuilding;
                    @MoveToPrevBuilding.started += instance.OnMoveToPrevBuilding;
                    @MoveToPrevBuilding.performed += instance.OnMoveToPrevBuilding;
                    @MoveToPrevBuilding.canceled += instance.OnMoveToPrevBuilding;
                    @RecipesPopup.started += instance.OnRecipesPopup;
                    @RecipesPopup.performed += instance.OnRecipesPopup;
                    @RecipesPopup.canceled += instance.OnRecipesPopup;
                    @OrdersPopup.started += instance.OnOrdersPopup;
                    @OrdersPopup.performed += instance.OnOrdersPopup;
                    @OrdersPopup.canceled += instance.OnOrdersPopup;
                    @TradeRoutesPopup.started += instance.OnTradeRoutesPopup;
                    @TradeRoutesPopup.performed += instance.OnTradeRoutesPopup;
                    @TradeRoutesPopup.canceled += instance.OnTradeRoutesPopup;
                    @ContinueTutorial.started += instance.OnContinueTutorial;
                    @ContinueTutorial.performed += instance.OnContinueTutorial;
                    @ContinueTutorial.canceled += instance.OnContinueTutorial;
                    @BlightOverlay.started += instance.OnBlightOverlay;
                    @BlightOverlay.performed += instance.OnBlightOverlay;
                    @BlightOverlay.canceled += instance.OnBlightOverlay;
                    @InputModifierMore.started += instance.OnInputModifierMore;
                    @InputModifierMore.performed += instance.OnInputModifierMore;
                    @InputModifierMore.canceled += instance.OnInputModifierMore;
                    @InputModifierAlternative.started += instance.OnInputModifierAlternative;
                    @InputModifierAlternative.performed += instance.OnInputModifierAlternative;
                    @InputModifierAlternative.canceled += instance.OnInputModifierAlternative;
                    @InputModifierControl.started += instance.OnInputModifierControl;
                    @InputModifierControl.performed += instance.OnInputModifierControl;
                    @InputModifierControl.canceled += instance.OnInputModifierControl;
                    @RemovalButton.started += instance.OnRemovalButton;
                    @RemovalButton.performed += instance.OnRemovalButton;
                    @RemovalButton.canceled += instance.OnRemovalButton;
                    @MarkingTrees.started += instance.OnMarkingTrees;
                    @MarkingTrees.performed += instance.OnMarkingTrees;
                    @MarkingTrees.canceled += instance.OnMarkingTrees;
                    @ClearingTreesMarking.started += instance.OnClearingTreesMarking;
                    @ClearingTreesMarking.performed += instance.OnClearingTreesMarking;
                    // Final subscription. An action added to the JSON also needs a cached field, a
                    // constructor lookup, a property, and lines in both blocks here; otherwise its
                    // events never reach the callback object.
                    @ClearingTreesMarking.canceled += instance.OnClearingTreesMarking;
                }
            }
        }
    }
}
