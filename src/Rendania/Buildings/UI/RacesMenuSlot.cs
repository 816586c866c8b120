/*
 * One race button inside RacesMenu. It shows the race icon, greyed and non-interactable when the
 * race is not allowed, and a live count of free villagers of that race. It shows a hover highlight
 * only for allowed races. A click passes the slot itself to the callback from SetUp, and RacesMenu
 * reads the race back with GetRace.
 */
using System;
using DG.Tweening;
using DuloGames.UI;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public class RacesMenuSlot : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Button button;
        [SerializeField] private Image raceIcon;
        [SerializeField] private TMP_Text counter;
        [SerializeField] private GameObject highlight;

        private RaceModel race;
        private bool isAllowed;
        /// <summary>
        /// Receives this slot rather than the race, so the menu can call GetRace on it.
        /// </summary>
        private Action<RacesMenuSlot> onClick;

        private void Start()
        {
            button.AddCallback(OnClick);
        }

        public void SetUp(
            RaceModel race,
            bool isAllowed,
            Action<RacesMenuSlot> onClick)
        {
            this.race = race;
            this.isAllowed = isAllowed;
            this.onClick = onClick;
            SetUpButton();
            SetUpIcon();
            UpdateHighlight(false);
            // Called directly so the counter is correct before the first frame; Unity then calls
            // Update every frame while the slot is active.
            Update();
        }

        private void SetUpIcon()
        {
            raceIcon.sprite = race.roundIcon;
            // Races that are not allowed are drawn with the greyscale material.
            raceIcon.material = isAllowed
                ? null
                : Prefabs.UIGreyscaleMaterial;
        }

        private void SetUpButton()
        {
            button.interactable = isAllowed;
        }

        private void Update()
        {
            UpdateCounter();
        }

        private void UpdateCounter()
        {
            // Counts villagers in the race's default profession, the same number RacesMenu uses to
            // decide whether a race can be picked.
            counter.text = VillagersService
                .GetDefaultProfessionAmount(race.Name)
                .ToString();
        }

        #region EventSystemHandlers

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Hovering lights up the highlight only for allowed races.
            UpdateHighlight(isAllowed);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            UpdateHighlight(false);
        }

        #endregion

        private void UpdateHighlight()
        {
            UpdateHighlight(isAllowed);
        }

        private void UpdateHighlight(bool isActive)
        {
            highlight.SetActive(isActive);
        }

        public RaceModel GetRace()
        {
            return race;
        }

        public void OnClick()
        {
            onClick.Invoke(this);
        }

        #region Editor

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(raceIcon, out raceIcon, "Mask/Icon");
            this.EnsureComponent(counter, out counter, "Counter");
            EnsureComponent(highlight, out highlight, "Highlight");
            highlight.SetActive(false);
        }

        #endregion
    }
}
