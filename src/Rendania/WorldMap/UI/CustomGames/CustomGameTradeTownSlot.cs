/*
 * Shows one trade-town candidate, identified by its world field coordinate, as a toggle with the
 * city name and biome icon taken from WorldStateService. Clicks pass the field to the panel's
 * callback. Every frame the slot asks the panel's predicate whether it may be used, and greys its
 * label with lockedColor when it may not. Hovering shows a city tooltip with the name, faction and
 * biome.
 */
using Rendania.View;
using Rendania.View.UI;
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class CustomGameTradeTownSlot : MB
    {
        [SerializeField] private ToggleButton toggle;
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text label;
        [SerializeField] private TooltipTrigger trigger;
        [SerializeField] private TooltipSettingsOverride tooltipSettings;

        [Header("Settings")]
        [SerializeField] private Color defaultColor;
        [SerializeField] private Color lockedColor;

        private Vector3Int field;
        private Action<Vector3Int> clickCallback;
        private Func<Vector3Int, bool> interactableFunc;

        private void Start()
        {
            trigger.OnPointerEnter.Subscribe(OnPointerEnter).AddTo(this);
            trigger.OnPointerExit.Subscribe(OnPointerExit).AddTo(this);
        }

        public void SetUp(Vector3Int field, bool isPicked, Action<Vector3Int> clickCallback, Func<Vector3Int, bool> interactableFunc)
        {
            this.field = field;
            this.clickCallback = clickCallback;
            this.interactableFunc = interactableFunc;

            SetUpName();
            SetUpIcon();
            SetUpToggle(isPicked);

            SetActive(true);
        }

        private void SetUpName()
        {
            label.text = GetDisplayName();
        }

        private string GetDisplayName()
        {
            return WorldStateService.GetDisplayNameForCity(field);
        }

        private void SetUpIcon()
        {
            // The field's biome id is resolved through Settings to a BiomeModel, whose icon is
            // shown. GetBiome below does the same lookup for the tooltip.
            icon.sprite = Settings.GetBiome(WorldStateService.GetField(field).biome).icon;
        }

        private void SetUpToggle(bool isPicked)
        {
            toggle.SetUp(isPicked, OnClicked);
        }

        private void Update()
        {
            // This is polled every frame because picking one town can change whether every other
            // slot is allowed, and the other slots get no event about it. SetUp must therefore
            // supply interactableFunc before the slot's first Update.
            SetInteractable(interactableFunc(field));
        }

        private void SetInteractable(bool isInteractable)
        {
            toggle.SwitchButton(isInteractable);
            label.color = isInteractable ? defaultColor : lockedColor;
        }

        private void OnClicked(bool isOn)
        {
            // The toggle's new state is ignored. The panel decides from its own picked list
            // whether the click adds or removes the field.
            clickCallback(field);
        }

        private void OnPointerEnter()
        {
            TooltipsService
                .Get<WorldFieldCityTooltip>()
                .Show(RectTransform, GetDisplayName(), GetFaction(), GetBiome(), tooltipSettings.settings);
        }

        private void OnPointerExit()
        {
            TooltipsService
                .Get<WorldFieldCityTooltip>()
                .Hide(RectTransform);
        }

        private string GetFaction()
        {
            return WorldStateService.GetField(field).faction;
        }

        private BiomeModel GetBiome()
        {
            return Settings.GetBiome(WorldStateService.GetField(field).biome);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(toggle, out toggle);
            this.EnsureComponent(trigger, out trigger);
            this.EnsureComponent(tooltipSettings, out tooltipSettings);
            this.EnsureComponent(label, out label, "Name");
            this.EnsureComponent(icon, out icon, "IconParent/Icon");
        }
    }
}
