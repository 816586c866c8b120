/*
 * Drives one worker slot of a production building and turns clicks into assign or unassign calls
 * on VillagersService. The slot shows an automaton icon, the assigned villager's race icon, or a
 * greyed workplace icon with a plus when empty. BuildingWorkersPanel calls SetUp with the
 * building, workplace, current villager and a shared RacesMenu. A left click assigns the race held
 * in GameBlackboardService.PickedRace or opens that menu, whose pick returns through OnRacePicked.
 * Holding the "more" input modifier widens assigning and removal to the whole building. Animator
 * flags for matching building tags and perks are kept in activeAnimEffects, which also decides
 * whether the hover tooltip appears.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using JetBrains.Annotations;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public class BuildingWorkerSlot : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private RectTransform rect;
        [SerializeField] private MultiButton button;
        [SerializeField] private GameObject plusIcon;
        [SerializeField] private Animator animator;
        [SerializeField] private TooltipSettingsOverride tooltipSettings;
        [SerializeField] private Image raceIcon;

        /// <summary>
        /// Names of the animator bools currently set to true, so the next UpdateTagEffect can
        /// switch exactly these off before setting new ones.
        /// </summary>
        private readonly List<string> activeAnimEffects = new List<string>();
        private ProductionBuilding building;
        private WorkplaceModel workplace;
        private Villager villager;
        private RacesMenu menu;

        /// <summary>
        /// When a race is already picked globally, a left click assigns it directly instead of
        /// opening the menu.
        /// </summary>
        private RaceModel PickedRace => GameBlackboardService.PickedRace.Value;

        private void Start()
        {
            SetUpButton();
        }

        private void SetUpButton()
        {
            button.AddListener(OnClick);
            button.AddRightListener(OnRightClick);
        }

        public void SetUp(
            ProductionBuilding building,
            WorkplaceModel workplace,
            Villager villager,
            RacesMenu menu)
        {
            this.building = building;
            this.workplace = workplace;
            this.villager = villager;
            this.menu = menu;
            // Calls the Unity Update message directly so the icon is correct in the same frame;
            // Unity also calls it every frame while the slot is active.
            Update();
            UpdateTagEffect();
            SetActive(true);
        }

        private void Update()
        {
            // Automation is checked first, so an automated workplace shows the automaton icon even
            // when a villager is stored.
            if (HasAutomaton())
            {
                SetUpAsAutomaton();
                return;
            }

            if (villager == null)
            {
                SetUpAsSlot();
                return;
            }

            SetUpVillager();
        }

        private void SetUpAsAutomaton()
        {
            raceIcon.sprite = Prefabs.automatonRoundIcon;
            raceIcon.material = null;
            plusIcon.SetActive(false);
        }

        private void SetUpVillager()
        {
            raceIcon.sprite = villager.raceModel.roundIcon;
            raceIcon.material = null;
            plusIcon.SetActive(false);
        }

        private void SetUpAsSlot()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(
                    workplace.allowedRaces.Length > 0,
                    "This building has workplace with no races allowed!");
            }

            // An empty place shows the workplace icon in greyscale with the plus icon visible,
            // marking it as open for assignment.
            raceIcon.sprite = RacesService.GetIconFor(workplace);
            raceIcon.material = Prefabs.UIGreyscaleMaterial;
            plusIcon.SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
        }

        #region Callbacks

        private void OnClick()
        {
            // While the building reports this workplace index as reserved, clicks are dropped
            // without any sound.
            if (IsProcessing())
            {
                return;
            }

            if (HasAutomaton())
            {
                PlayFailedClickSound();
                return;
            }

            if (PickedRace == null)
            {
                ShowRadialMenu();
            }
            else
            {
                OnRacePicked(PickedRace);
            }
        }

        private void ShowRadialMenu()
        {
            // The removal callback is null when the slot is empty, which makes the menu hide its
            // removal button.
            menu.SetUp(
                workplace.allowedRaces,
                Position,
                OnRacePicked,
                GetRemovalCallback());
        }

        [CanBeNull]
        private Action GetRemovalCallback()
        {
            return villager == null
                ? null
                : Unassign;
        }

        private void OnRightClick()
        {
            if (IsProcessing())
            {
                return;
            }

            if (HasAutomaton())
            {
                PlayFailedClickSound();
                return;
            }

            // An empty slot has nobody to remove, so a right click there only plays the failure
            // sound.
            if (villager == null)
            {
                PlayFailureSound();
                return;
            }

            Unassign();
        }

        #endregion

        private void OnRacePicked(RaceModel race)
        {
            if (race == null)
            {
                return;
            }

            // Picking the race that already works here does nothing; another race first releases
            // the current villager and then tries to assign, so a failed assign leaves the slot
            // empty.
            if (villager != null
             && villager.raceModel == race)
            {
                return;
            }

            if (villager != null)
            {
                UnassaignVillager(villager, building);
            }

            TryAssign(race);
        }

        private void Unassign()
        {
            // With the modifier held, removal releases every worker in the building, not only the
            // one in this slot.
            if (InputService.IsTriggering(MB.InputConfig.InputModifierMore))
            {
                UnassaignAll(building);
            }
            else
            {
                UnassaignVillager(villager, building);
            }
        }

        private void UnassaignVillager(Villager villager, ProductionBuilding building, bool playSound = true)
        {
            LogInfo($"Unassign {villager} from {building.Name}");
            VillagersService.ReleaseFromProfession(villager);
            UpdateTagEffect();
            if (playSound)
            {
                PlaySuccessSound();
            }
        }

        private void UnassaignAll(ProductionBuilding building)
        {
            // Counts released villagers so only the first one plays the success sound, since
            // ++sound == 1 is true just once; three alive workers give one sound, not three.
            var sound = 0;
            for (var i = 0; i < building.Workers.Length; i++)
                if (VillagersService.IsAlive(building.Workers[i]))
                {
                    UnassaignVillager(
                        VillagersService.GetVillager(building.Workers[i]),
                        building,
                        ++sound == 1);
                }
        }

        private void TryAssign(RaceModel race)
        {
            // Checks run in order: the workplace must allow the race, then at least one free
            // villager of that race must exist; each failure logs and plays the failure sound.
            if (race == null)
            {
                ShowNoRacePicked();
                return;
            }

            if (!CanWork(race))
            {
                ShowVillagerCantWorkHere(race);
                return;
            }

            if (!AnyVillagerAvailableFrom(race))
            {
                ShowNotEnoughVillagers(race);
                return;
            }

            Assign(race);
        }

        private void Assign(RaceModel race)
        {
            if (InputService.IsTriggering(MB.InputConfig.InputModifierMore))
            {
                // Starts the building-wide fill with Forget, so this call returns before the
                // staggered assignments finish.
                AssaignAllEmptyWith(race, building, workplace).Forget();
            }
            else
            {
                AssaignRace(race, building, workplace);
            }
        }

        private void AssaignRace(RaceModel race, ProductionBuilding building, WorkplaceModel workplace)
        {
            // Takes a villager of the race from the default profession and gives them the
            // building's profession at this workplace's index.
            VillagersService.SetProfession(
                VillagersService.GetDefaultProfessionVillager(race.Name),
                building.Profession,
                building,
                building.GetIndexOf(workplace));
        }

        private async UniTask AssaignAllEmptyWith(
            RaceModel race,
            ProductionBuilding building,
            WorkplaceModel startFrom)
        {
            // Starts at the clicked workplace and wraps around: with 4 workers and offset 2 the
            // order is 2, 3, 0, 1. A worker id of 0 marks an empty place.
            var offset = Array.IndexOf(building.Workplaces, startFrom);
            for (var i = 0; i < building.Workers.Length; i++)
            {
                var wrappedIndex = (i + offset) % building.Workers.Length;
                // Free villagers are checked again before each assignment, so the loop stops
                // filling once the race runs out.
                if (building.Workers[wrappedIndex] == 0
                 && AnyVillagerAvailableFrom(race))
                {
                    AssaignRace(race, building, building.Workplaces[wrappedIndex]);
                    // Waits a quarter second between assignments; the destroy token cancels the
                    // wait if this slot is destroyed.
                    await Tasks.DelaySec(0.25f, GetDestroyToken());
                }
            }
        }

        private bool AnyVillagerAvailableFrom(RaceModel race)
        {
            // Free villagers are those counted in the race's default profession, the same count
            // RacesMenu checks.
            return VillagersService.GetDefaultProfessionAmount(race.Name) > 0;
        }

        private bool CanWork(RaceModel race)
        {
            return workplace.allowedRaces.Contains(race);
        }

        private void ShowNoRacePicked()
        {
        }

        private void ShowVillagerCantWorkHere(RaceModel race)
        {
            LogInfo($"Can't {race.Name} to {building.Name} - it can't work here");
            PlayFailureSound();
        }

        private void ShowNotEnoughVillagers(RaceModel race)
        {
            LogInfo($"Can't {race.Name} to {building.Name} - not enough free workers");
            PlayFailureSound();
        }

        private void PlaySuccessSound()
        {
            SoundsManager.PlayButtonSound();
        }

        private void PlayFailureSound()
        {
            SoundsManager.PlayFailedSound();
        }

        #region Tooltip

        private void UpdateTagEffect()
        {
            // Clears the old flags first, so a new villager or building does not keep the previous
            // effects.
            ResetCurrentAnims();
            ShowAnims();
        }

        private void ResetCurrentAnims()
        {
            foreach (var el in activeAnimEffects)
            {
                animator.SetBool(el, false);
            }

            activeAnimEffects.Clear();
        }

        private void ShowAnims()
        {
            // An empty slot leaves activeAnimEffects empty, which also stops ShowTooltip before
            // GetEffectsTexts reads a villager.
            if (villager == null)
            {
                return;
            }

            foreach (var currentTag in building.Tags)
            {
                if (villager.raceModel.HasCharacteristicsFor(currentTag))
                {
                    activeAnimEffects.Add(currentTag.workerSlotAnim);
                }
            }

            foreach (var n in WorkplacesService.GetPerksFor(building.Name))
            {
                var perk = MB.Settings.GetVillagerPerk(n);
                // Perks without an animation name set no flag here, although GetEffectsTexts still
                // lists them.
                if (perk.workerSlotAnim.IsNotNone())
                {
                    activeAnimEffects.Add(perk.workerSlotAnim);
                }
            }

            foreach (var el in activeAnimEffects)
            {
                animator.SetBool(el, true);
            }
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            ShowTooltip();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            HideTooltip();
        }

        private void ShowTooltip()
        {
            if (activeAnimEffects.IsNullOrEmpty())
            {
                return;
            }

            // The ! only silences the nullable warning; tooltipSettings is dereferenced here and
            // must be assigned.
            GetTooltip()?.Show(
                rect,
                GetEffectsTexts(),
                tooltipSettings!.settings);
        }

        private void HideTooltip()
        {
            GetTooltip()?.Hide(rect);
        }

        private SegmentsTooltip GetTooltip()
        {
            return TooltipsService.Get<SegmentsTooltip>();
        }

        private List<KeyValuePair<string, string>> GetEffectsTexts()
        {
            // Lists the race characteristics whose tag the building has, then every perk returned
            // for the building name.
            var list = new List<KeyValuePair<string, string>>();
            foreach (var tag in villager.raceModel.characteristics)
            {
                if (building.Tags.Contains(tag.tag))
                {
                    list.Add(GetCharacteristicTexts(tag));
                }
            }

            foreach (var n in WorkplacesService.GetPerksFor(building.Name))
            {
                var perk = MB.Settings.GetVillagerPerk(n);
                list.Add(new KeyValuePair<string, string>(
                    perk.displayName.Text,
                    perk.Description));
            }

            return list;
        }

        private KeyValuePair<string, string> GetCharacteristicTexts(RaceCharacteristicModel model)
        {
            // A characteristic with a global effect shows that effect's name and description;
            // otherwise its local effect's are shown.
            return model.globalEffect != null
                ? new KeyValuePair<string, string>(model.globalEffect.DisplayName, model.globalEffect.Description)
                : new KeyValuePair<string, string>(model.effect.displayName.Text, model.effect.Description);
        }

        #endregion

        private void OnDisable()
        {
            // Hides the tooltip when the slot is disabled, so it does not stay on screen after the
            // slot goes away.
            HideTooltip();
        }

        private bool IsProcessing()
        {
            // The index from GetIndexOf is the key for both the reservation lookup here and the
            // automation lookup in HasAutomaton.
            return building.IsWorkplaceReserved(GetWorkplaceIndex());
        }

        private int GetWorkplaceIndex()
        {
            return building.GetIndexOf(workplace);
        }

        private bool HasAutomaton()
        {
            return building.IsWorkplaceAutomated(GetWorkplaceIndex());
        }

        #region Editor

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            this.EnsureComponent(button, out button);
            this.EnsureComponent(animator, out animator);
            this.EnsureComponent(tooltipSettings, out tooltipSettings);
            this.EnsureComponent(raceIcon, out raceIcon, "WorkerIcon");
            EnsureComponent(plusIcon, out plusIcon, "PlusIcon");
        }

        #endregion
    }
}
