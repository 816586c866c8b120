/*
 * Builds a custom game from the popup's panels. Show resets the controls from the custom-game
 * config and settings. Start collects the controls into a CustomGameRequest, creates the game
 * conditions from it, and saves a layout made from the same request plus the picked indices of the
 * sliders and reputation panel; it then requests a new game and loads it. The modifier list joins
 * the world-map and daily modifiers marked for custom mode; the search bar filters it, and the
 * category toggles filter the result again.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs.CustomGame;
using Rendania.Model.State.CustomGames;
using Rendania.View;
using Rendania.View.Popups;
using Rendania.WorldMap.ConditionsCreator;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    // A game on the player's own terms: biome, difficulty, seed, races, modifiers, reputation, seasonal effects,
    // blight and trade towns. The layout played is kept among the custom games' layouts.
    public class CustomGamePopup : Popup, IWorldObject
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button startButton;
        [SerializeField] private TMP_Dropdown biomeDropdown;
        [SerializeField] private EmbarkDifficultyPicker difficultyPicker;
        [SerializeField] private CustomGameSeedPanel seedPanel;
        [SerializeField] private CustomGameRacesPanel racesPanel;
        [SerializeField] private CustomGameReputationPanel reputationPanel;
        [SerializeField] private CustomGameSeasonalEffectsPanel seasonalEffectsPanel;
        /// <summary>
        /// Handed to the seasonal effects panel on each Show. Its EditorSetUp path lies outside
        /// Content.
        /// </summary>
        [SerializeField] private SeasonalEffectsPickPopup seasonalEffectsPickPopup;
        [SerializeField] private CustomGameTradeTownsPanel tradeTownsPanel;
        [SerializeField] private ToggleButton blightToggle;
        [SerializeField] private FloatOptionsSliderPanel blightFootprintSlider;
        [SerializeField] private FloatOptionsSliderPanel blightCorruptionSlider;
        [SerializeField] private ModifiersSearchBar modifiersSearchBar;
        [SerializeField] private List<ModifiersCategorySlot> categoriesSlots;
        [SerializeField] private List<ModifierSlot> modifiersSlots;

        /// <summary>
        /// Holds only pickable biomes, in settings order. Dropdown option i maps to biomes[i], so
        /// this list and the dropdown options must be rebuilt together.
        /// </summary>
        private List<BiomeModel> biomes = new List<BiomeModel>();
        /// <summary>
        /// Every modifier offered in the current showing. CreateRequest reads each one's isPicked
        /// flag to choose the request's modifiers.
        /// </summary>
        private List<ModifierData> modifiers = new List<ModifierData>();

        private CustomGameConfig Config => MB.Settings.customGameConfig;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            startButton.AddCallback(StartGame);
            // Each request runs Show, which resets the biome to the first one and builds a fresh
            // modifier list.
            this.GetWorldBlackboardService().CustomGamePopupRequested.Subscribe(Show).AddTo(this);
        }

        private void Show(bool playShowAnim)
        {
            SetUpBiomes();
            // The difficulty picker gets the biome for its tooltip and a change callback that does
            // nothing, because nothing here reads the difficulty until StartGame.
            difficultyPicker.SetUp(GetBiome(), _ => { });
            seedPanel.SetUp();
            racesPanel.SetUp();
            reputationPanel.SetUp();
            seasonalEffectsPanel.SetUp(seasonalEffectsPickPopup);
            tradeTownsPanel.SetUp();
            SetUpBlight();
            SetUpModifiers();
            AnimateShow(playShowAnim);
        }

        private void SetUpBiomes()
        {
            // The canBePicked filter fixes which biomes GetBiome can return. If no biome passes
            // it, GetBiome throws on index 0.
            biomes = MB.Settings.biomes.Where(b => b.canBePicked).ToList();
            biomeDropdown.ClearOptions();
            biomeDropdown.AddOptions(biomes.Select(b => b.displayName.Text).ToList());
            // Setting the value without notify resets to the first biome without firing the
            // dropdown's change listeners.
            biomeDropdown.SetValueWithoutNotify(0);
        }

        private BiomeModel GetBiome() => biomes[biomeDropdown.value];

        private void SetUpBlight()
        {
            blightToggle.SetUp(Config.isBlightActiveDefault, SwitchBlightSliders);
            // Each slider shows its picked option's label inside a localized template.
            // CreateRequest later maps the picked index back to that option's amount.
            blightFootprintSlider.SetUp(Config.blightFootprintOptions, Config.blightFootprintDefaultIndex,
                o => GetText(Texts.UI.CustomGamePopupTexts.BlightFootprintLabel, o.label.Text));
            blightCorruptionSlider.SetUp(Config.corruptionOptions, Config.corruptionDefaultIndex,
                o => GetText(Texts.UI.CustomGamePopupTexts.BlightCorruptionLabel, o.label.Text));
            // Applies the default blight state to the sliders directly; after that, the toggle's
            // callback keeps them in step.
            SwitchBlightSliders(Config.isBlightActiveDefault);
        }

        private void SwitchBlightSliders(bool isBlightActive)
        {
            blightFootprintSlider.SetActive(isBlightActive);
            blightCorruptionSlider.SetActive(isBlightActive);
        }

        // --- Modifiers: those of the world map and of the daily challenges, by category, filtered by the search bar

        private void SetUpModifiers()
        {
            // World-map modifiers come first, then daily ones. Each is tagged with its type so the
            // category slots can filter it.
            modifiers = MB.Settings.modifiers
                .Where(m => m.inCustomMode)
                .Select(m => new ModifierData(m.Name, m.effect.Name, m.isEarlyEffect, m.effect.isPositive, ModifierType.WorldMap))
                .Concat(MB.Settings.challangeModifiers
                    .Where(m => m.inCustomMode)
                    .Select(m => new ModifierData(m.Name, m.effect.Name, m.isEarlyEffect, m.effect.isPositive, ModifierType.Daily)))
                .ToList();

            var index = 0;
            // Both category slots are set up with true, and toggling either one calls
            // RefreshModifiers so the search bar runs again.
            foreach (var type in new[] { ModifierType.WorldMap, ModifierType.Daily })
                GetOrCreate(categoriesSlots, index++).SetUp(type, true, _ => RefreshModifiers());
            HideRest(categoriesSlots, index);

            // ShowModifiers receives the search bar's results.
            modifiersSearchBar.SetUp(modifiers, ShowModifiers);
            modifiersSearchBar.ResetSearch();
        }

        private void RefreshModifiers() => modifiersSearchBar.Refresh();

        private void ShowModifiers(List<ModifierData> found)
        {
            var index = 0;
            // A modifier is listed only if it matches the search and its category slot is on. For
            // example, with Daily off, daily matches are skipped and the slots fill with world-map
            // matches only.
            foreach (var modifier in found.Where(IsCategoryOn))
                GetOrCreate(modifiersSlots, index++).SetUp(modifier);
            HideRest(modifiersSlots, index);
        }

        private bool IsCategoryOn(ModifierData modifier)
            => categoriesSlots.Any(c => c.ActiveSelf && c.GetModifierType() == modifier.type && c.IsOn());

        // --- Start

        private void StartGame()
        {
            // The same request feeds both the conditions and the saved layout, so the two describe
            // the same game.
            var request = CreateRequest();
            new CustomGameConditionsCreator(request).CreateConditions();
            MB.MetaServices.CustomGamesService.SaveLayout(CreateLayout(request));
            MB.GameSaveService.RequestNewGame();
            // LoadGame runs as a fire-and-forget UniTask, and the popup does not wait for it.
            MB.Controller.LoadGame().Forget();
        }

        /// <summary>
        /// Embark goods come from the config rather than the popup, and no embark effects are
        /// added. Each blight rate is the amount of the option at the slider's picked index; for
        /// example, index 2 takes Config.blightFootprintOptions[2].amount.
        /// </summary>
        private CustomGameRequest CreateRequest() => new CustomGameRequest
        {
            seed = seedPanel.GetSeed(),
            biome = GetBiome(),
            difficulty = difficultyPicker.GetPickedDifficulty(),
            modifiers = modifiers.Where(m => m.isPicked).ToList(),
            races = racesPanel.GetRaces(),
            tradeTowns = tradeTownsPanel.GetTradeTowns(),
            embarkGoods = Config.embarkGoods.Select(g => g.ToGood()).ToList(),
            embarkEffects = new List<EffectModel>(),
            blueprintsConfig = reputationPanel.GetPickedBlueprintsConfig(),
            isBlightActive = blightToggle.IsOn(),
            blightFootprintRate = Config.blightFootprintOptions[blightFootprintSlider.GetPickedIndex()].amount,
            blightCorruptionRate = Config.corruptionOptions[blightCorruptionSlider.GetPickedIndex()].amount,
            reputationToWin = reputationPanel.GetReputationToWin(),
            reputationPenaltyToLoose = reputationPanel.GetReputationPenaltyToLoose(),
            reputationPenaltyPerSec = reputationPanel.GetReputationPenaltyPerSec(),
            positiveSeasonalEffectsAmount = seasonalEffectsPanel.GetPositiveAmount(),
            negativeSeasonalEffectsAmount = seasonalEffectsPanel.GetNegativeAmount(),
            seasonalEffects = seasonalEffectsPanel.GetSeasonalEffects()
        };

        /// <summary>
        /// The layout stores names and indices instead of models: the biome by Name, the difficulty
        /// by index, the blight and reputation settings by picked index, and the races and embark
        /// effects by names. Its name joins the biome's display name and the seed, so seed 42 gives
        /// the biome's name followed by 42. The blight indices are read again from the sliders,
        /// which still hold the picks the request used.
        /// </summary>
        private CustomGameLayout CreateLayout(CustomGameRequest request) => new CustomGameLayout
        {
            name = $"{request.biome.displayName.Text} {request.seed}",
            seed = request.seed,
            biome = request.biome.Name,
            difficultyIndex = request.difficulty.index,
            isBlightActive = request.isBlightActive,
            blightFootprintIndex = blightFootprintSlider.GetPickedIndex(),
            blightCorruptionIndex = blightCorruptionSlider.GetPickedIndex(),
            reputationIndex = reputationPanel.GetReputationIndex(),
            reputationPenaltyIndex = reputationPanel.GetReputationPenaltyIndex(),
            reputationPenaltyRateIndex = reputationPanel.GetReputationPenaltyRateIndex(),
            positiveSeasonalEffectsAmount = request.positiveSeasonalEffectsAmount,
            negativeSeasonalEffectsAmount = request.negativeSeasonalEffectsAmount,
            modifiers = request.modifiers.Select(m => m.model).ToList(),
            races = request.races.SelectNames().ToList(),
            tradeTowns = request.tradeTowns,
            embarkGoods = request.embarkGoods,
            embarkEffects = request.embarkEffects.SelectNames().ToList(),
            seasonalEffects = request.seasonalEffects
        };

        protected override GameObject GetMainParent() => content.gameObject;

        /// <summary>
        /// Binds each field by its path in the hierarchy, under Content except for the seasonal
        /// effects pick popup.
        /// </summary>
        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(closeButton, out closeButton, "Content/CloseButton");
            this.EnsureComponent(startButton, out startButton, "Content/StartButton");
            this.EnsureComponent(biomeDropdown, out biomeDropdown, "Content/Biome");
            this.EnsureComponent(difficultyPicker, out difficultyPicker, "Content/Difficulty");
            this.EnsureComponent(seedPanel, out seedPanel, "Content/Seed");
            this.EnsureComponent(racesPanel, out racesPanel, "Content/Races");
            this.EnsureComponent(reputationPanel, out reputationPanel, "Content/Reputation");
            this.EnsureComponent(seasonalEffectsPanel, out seasonalEffectsPanel, "Content/SeasonalEffects");
            this.EnsureComponent(seasonalEffectsPickPopup, out seasonalEffectsPickPopup, "SeasonalEffectsPickPopup");
            this.EnsureComponent(tradeTownsPanel, out tradeTownsPanel, "Content/TradeTowns");
            this.EnsureComponent(blightToggle, out blightToggle, "Content/Blight/Toggle");
            this.EnsureComponent(blightFootprintSlider, out blightFootprintSlider, "Content/Blight/Footprint");
            this.EnsureComponent(blightCorruptionSlider, out blightCorruptionSlider, "Content/Blight/Corruption");
            this.EnsureComponent(modifiersSearchBar, out modifiersSearchBar, "Content/Modifiers/SearchBar");
            this.EnsureArray(categoriesSlots, out categoriesSlots, "Content/Modifiers/Categories");
            this.EnsureArray(modifiersSlots, out modifiersSlots, "Content/Modifiers/List");
        }
    }
}
