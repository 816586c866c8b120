/*
 * Radial menu of revealed races around a screen point, used to choose which race works in a slot.
 * SetUp stores the allowed races and both callbacks, then lays out one RacesMenuSlot per revealed
 * race on a circle. It shows the removal button only when a removal callback exists, registers
 * with BackableService and pops in with a scale tween. A valid pick calls the callback and hides
 * the menu. Right mouse, the hide button and the back action also hide it, and Hide unregisters
 * from BackableService.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Rendania.Characters.Villagers;
using Rendania.Model;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public class RacesMenu : GameMB, IBackable
    {
        [SerializeField] private Button removalButton;
        [SerializeField] private Button hideButton;
        [SerializeField] private List<RacesMenuSlot> slots;

        [Header("Settings")]
        [SerializeField] private float slotsRadius = 80f;
        [SerializeField] private float showSpeed = 4f;
        [SerializeField] private Ease ease = Ease.OutElastic;

        private RaceModel[] allowedRaces;
        private Action<RaceModel> callback;
        private Action removalCallback;
        /// <summary>
        /// Unscaled time of the last accepted pick, used for the 0.1 second cooldown.
        /// </summary>
        private float lastClick;

        private void Start()
        {
            removalButton.AddCallback(RemoveClicked);
            hideButton.AddCallback(Hide);
        }

        public void SetUp(
            RaceModel[] allowedRaces,
            Vector3 position,
            Action<RaceModel> callback,
            [CanBeNull] Action removalCallback)
        {
            this.allowedRaces = allowedRaces;
            this.callback = callback;
            this.removalCallback = removalCallback;
            SetUpSlots();
            SetUpRemovalButton();
            RegisterBack();
            Show(position);
        }

        private void SetUpRemovalButton()
        {
            removalButton.SetActive(removalCallback != null);
        }

        private void SetUpSlots()
        {
            var index = 0;
            foreach (var race in RacesService.Races)
            {
                if (RacesService.IsRevealed(race))
                {
                    SetUpSlot(this.GetOrCreate(slots, index++), race);
                }
            }

            this.HideRest(slots, index);
        }

        private void SetUpSlot(RacesMenuSlot slot, RaceModel race)
        {
            slot.SetUp(race, CanBePicked(race), OnClicked);
            // The angle uses the race's index among all races in settings, not among revealed
            // ones, so each race keeps a fixed spot and unrevealed races leave gaps.
            slot.GetRectTransform().anchoredPosition = GetPositionFor(
                Array.IndexOf(MB.Settings.Races, race),
                MB.Settings.Races.Length);
            slot.SetActive(true);
        }

        private bool CanBePicked(RaceModel race)
        {
            // A race can be picked only if the slot allows it and at least one villager of it is
            // free.
            return allowedRaces!.Contains(race)
                && VillagersService.GetDefaultProfessionAmount(race.Name) > 0;
        }

        private Vector2 GetPositionFor(int index, int maxSlots)
        {
            // Index 0 sits straight above the center and later indexes go clockwise: with 4 races
            // and radius 80, index 1 lands at (80, 0) and index 2 at (0, -80).
            var position = index * Mathf.PI * 2 / maxSlots;
            return new Vector2(
                x: Mathf.Sin(position) * slotsRadius,
                y: Mathf.Cos(position) * slotsRadius);
        }

        private void Show(Vector3 position)
        {
            transform.position = position;
            SetActive(true);
            // Starts at zero scale and tweens to 1 over 1 / showSpeed seconds, which is 0.25
            // seconds at the default 4.
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 1 / showSpeed).SetEase(ease);
        }

        public void Hide()
        {
            UnregisterBack();
            SetActive(false);
        }

        private void LateUpdate()
        {
            // A right click anywhere closes the menu; LateUpdate runs after the frame's Update
            // calls.
            if (Input.GetMouseButtonDown(1))
            {
                Hide();
            }
        }

        private void OnClicked(RacesMenuSlot pick)
        {
            // Clicks within 0.1 seconds of the last accepted pick are ignored; unscaled time keeps
            // the cooldown running while the game is paused.
            if (IsOnCooldown())
            {
                return;
            }

            // Checks again at click time, since the number of free villagers may have changed
            // after SetUp.
            if (!CanBePicked(pick.GetRace()))
            {
                PlayFailedClickSound();
                return;
            }

            lastClick = Time.unscaledTime;
            callback(pick.GetRace());
            Hide();
        }

        private void RegisterBack()
        {
            MB.BackableService.Register(this);
        }

        private void UnregisterBack()
        {
            MB.BackableService.Unregister(this);
        }

        private void RemoveClicked()
        {
            // Reached only through the removal button, which SetUpRemovalButton shows only when a
            // callback was given.
            removalCallback();
            Hide();
        }

        void IBackable.Back()
        {
            Hide();
        }

        private bool IsOnCooldown()
        {
            return Time.unscaledTime < lastClick + 0.1f;
        }

        #region Editor

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(hideButton, out hideButton, "InputBG");
            this.EnsureComponent(removalButton, out removalButton, "NoneIcon");
            this.EnsureArray(slots, out slots);
        }

        #endregion
    }
}
