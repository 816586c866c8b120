/*
 * A toggle for one race in the custom game. SetUp stores the race, the click callback and the
 * interactable test. Every frame, Update runs the test again to enable or disable the toggle and
 * tint the label. A click passes only the race to the callback and ignores the toggle's new state,
 * so the owner decides what picking means.
 */
using Rendania.Model;
using Rendania.View;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class CustomGameRaceSlot : MB
    {
        [SerializeField] private ToggleButton toggle;
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text label;

        [Header("Settings")]
        [SerializeField] private Color defaultColor;
        [SerializeField] private Color lockedColor;

        private RaceModel race;
        private Action<RaceModel> clickCallback;
        private Func<RaceModel, bool> interactableFunc;

        public void SetUp(RaceModel race, bool isPicked, Action<RaceModel> clickCallback, Func<RaceModel, bool> interactableFunc)
        {
            this.race = race;
            this.clickCallback = clickCallback;
            this.interactableFunc = interactableFunc;

            SetUpName();
            SetUpIcon();
            SetUpToggle(isPicked);

            SetActive(true);
        }

        private void SetUpName()
        {
            label.text = race.displayName.Text;
        }

        private void SetUpIcon()
        {
            icon.sprite = race.roundIcon;
        }

        private void SetUpToggle(bool isPicked)
        {
            toggle.SetUp(isPicked, OnClicked);
        }

        private void Update()
        {
            // Polling every frame lets the slot follow state held by its owner. SetUp must have
            // run before the first Update, or interactableFunc is null.
            SetInteractable(interactableFunc(race));
        }

        private void SetInteractable(bool isInteractable)
        {
            toggle.SwitchButton(isInteractable);
            label.color = isInteractable ? defaultColor : lockedColor;
        }

        private void OnClicked(bool isOn)
        {
            clickCallback(race);
        }
    }
}
