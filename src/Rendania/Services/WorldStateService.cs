/*
 * Owns the world map state stored in the profile folder. Loading waits for SavesSupportService and
 * meta state, then reads the saved state or creates a new one, runs the fixer, generates a map
 * when no fields exist, stamps the app version, and writes the file only if none is on disk. It
 * also answers queries for field and city display names and for modifiers near a cell. It hands
 * out town names from shuffled queues that refill when empty, and it can clear a city from a
 * field.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services.Meta;
using Rendania.Tutorial;
using Rendania.WorldMap;
using Rendania.WorldMap.Model;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Rendania.Services
{
    public class WorldStateService : MetaService, IWorldStateService
    {
        /// <summary>
        /// Public so SavesSupportService builds the same path when checking or deleting this file.
        /// </summary>
        public const string WorldMapSaveFileName = "WorldSave.save";

        WorldState state;

        public WorldState WorldState => state;
        public Dictionary<Vector3Int, WorldFieldState> Fields => state.fields;
        public Dictionary<Vector3Int, WorldCityState> Cities => state.cities;
        public List<InfluenceState> Influences => state.influences;
        public Dictionary<string, FactionState> Factions => state.factions;

        /// <summary>
        /// Depending on SavesSupportService means an incompatible world save has already been
        /// deleted before this service checks for the file, so a fresh state is created instead.
        /// </summary>
        protected override IService[] GetDependencies() => new IService[]
            {
            Serviceable.SavesSupportService,
            Serviceable.MetaStateService
        };


        protected override async UniTask OnLoading()
        {
            state = await PrepareState();
            FixState();
            CheckForInitialMap();
            SaveVersion();
            EnsureSave();
        }

        async UniTask<WorldState> PrepareState()
        {
            if (!IsSaveStored()) return CreateNewState();

            return await LoadState();
        }

        async UniTask<WorldState> LoadState()
        {
            // If Get yields null, a new state is used instead.
            return await Serviceable.SavesIOService.Get<WorldState>(GetSavePath(), Texts.SaveFiles.WorldNameKey) ?? CreateNewState();
        }

        WorldState FixState() => new WorldStateFixer(state).Fix();



        WorldState CreateNewState()
        {
            // Records the current world code in meta state, so SavesSupportService treats the new
            // world as compatible once meta state is saved.
            Serviceable.MetaStateService.SavesSupport.worldSupportCode = Serviceable.Settings.savesSupportConfig.currentWorldCode;
            return new WorldState
            {
                version = Application.version,
                seed = GetInitialSeed()
            };
        }

        int GetInitialSeed()
        {
            // Until tutorial games are finished, the fixed seed from the tutorial config is used,
            // so that stage always starts from the same map; after that the seed is random.
            if (!Serviceable.MetaStateService.HaveFinishedTutorialGames())
                return Serviceable.Settings.tutorialsConfig.initialWorldMapSeed;
            else
                return RNG.Int();
        }

        void CheckForInitialMap()
        {
            // A map is generated from the seed only when fields are null or empty, so a loaded map
            // is kept.
            if (state.fields == null || state.fields.Count == 0)
                state.fields = new WorldMap.Controllers.Generator.WorldGenerator(
                    GetGenerationModel(),
                    state.seed
                    ).GenerateNewMap();
        }

        WorldGenerationModel GetGenerationModel()
        {
            return Serviceable.Settings.worldConfig.generationModel;
        }

        bool IsSaveStored()
        {
            return File.Exists(GetSavePath());
        }

        void EnsureSave()
        {
            // An existing file is not rewritten here; any changes made during loading stay in
            // memory until SaveState is called.
            if (!IsSaveStored())
                SaveState();
        }

        void SaveVersion()
        {
            state.version = Application.version;
        }

        public void SaveState()
        {
            if (DebugModes.Assertions) UnityEngine.Assertions.Assert.IsNotNull(state, $"Can't save! Game is not running!");

            JsonIO.SaveToFile(state, GetSavePath(), 3);
            Log.Info("[GS] World Save completed!");
        }


        string GetSavePath() => Path.Combine(Serviceable.ProfilesService.GetFolderPath(), WorldMapSaveFileName);


        public string GetDisplayNameFor(Vector3Int field)
        {
            var fieldState = Fields[field];
            // When hasStaticName is set, name is a text key resolved through GetText; otherwise it
            // is shown as is.
            return fieldState.hasStaticName
                ? GetText(fieldState.name)
                : fieldState.name;
        }


        public string GetDisplayNameForCity(Vector3Int field)
        {
            // If a faction is targeting this field, that faction's in-progress town name is shown
            // instead; the first matching faction wins.
            foreach (var faction in Factions.Values)
            {
                if (faction.targetField == field)
                    return Serviceable.Settings.GetFaction(faction.model).inProgressTownName.Text;
            }
            return GetDisplayNameFor(field);
        }

        public List<string> GetModifiersInfluencing(Vector3Int cubicPos)
        {
            var modifiers = new List<string>();
            // In debug mode, configured debug modifiers replace the map lookup entirely.
            if (Serviceable.IsDebugMode && Serviceable.Build.debugModifiers?.Length > 0)
                return Serviceable.Build.debugModifiers.SelectNames().ToList();

            foreach (var state in Fields.Values)
            {
                // Collects the modifiers of untaken fields at cube distance 0 or 1 from the
                // position, meaning the cell itself and the cells touching it; modifiers that
                // repeat are added again.
                if (!state.taken && state.modifier.IsNotNone() && state.@field.CubicDistanceTo(cubicPos) <= 1)
                {
                    modifiers.Add(state.modifier);
                }
            }

            return modifiers;
        }

        public string GetRandomTownName()
        {
            // The queue is refilled only when it is empty, then one name is taken from it.
            if (state.townsNamesLeft.Count == 0)
                state.townsNamesLeft = new Queue<string>(GetUnusedNames(Serviceable.Settings.worldConfig.citiesNames));

            return state.townsNamesLeft.Dequeue();
        }

        public string GetRandomTownNameFor(string faction)
        {
            // The dictionary indexer throws if the faction has no state entry.
            var factionState = state.factions[faction];
            if (factionState.townsNamesLeft.Count == 0)
                factionState.townsNamesLeft = new Queue<string>(GetUnusedNames(Serviceable.Settings.GetFaction(faction).citiesNames));

            return factionState.townsNamesLeft.Dequeue();
        }

        string[] GetUnusedNames(string[] allNames)
        {
            // The names in use are the display names of all existing cities.
            var usedNames = new HashSet<string>(Cities.Values.Select(c => GetDisplayNameFor(c.field)));

            var unusedNames = allNames.Where(n => !usedNames.Contains(n)).ToArray();
            // With names A, B and C where A is in use, B and C are returned shuffled; if all three
            // are in use, all of them are reused in a new shuffled array.
            return unusedNames.Length == 0
                ? allNames.ShuffleToNew()
                : unusedNames.Shuffle();
        }

        public WorldFieldState GetField(Vector3Int cubicPos) => Fields[cubicPos];

        /// <summary>
        /// Does nothing when there is no city here; otherwise it removes the city entry and wipes
        /// the field's ownership data.
        /// </summary>
        public void ClearCity(Vector3Int field)
        {
            if (!IsCity(field))
                return;

            state.cities.Remove(field);
            ResetField(GetField(field));
        }

        public bool IsCity(Vector3Int field) => state.cities.ContainsKey(field);

        public void ResetField(WorldFieldState field)
        {
            // Returns the field to a blank, untaken state with no faction, modifier, event or
            // name.
            field.taken = false;
            field.faction = null;
            field.modifier = null;
            field.worldEvent = null;
            field.name = null;
            field.hasStaticName = false;
        }
    }
}
