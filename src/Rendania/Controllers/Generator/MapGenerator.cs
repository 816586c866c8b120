/*
 * Builds the map in a fixed order: the field grid, then glades, land patches and natural
 * resources. Each step relies on glades already placed. Random choices come from the given
 * `System.Random`. `UnityEngine.Random` is seeded with `seed` for the run and reseeded from the
 * tick count afterwards. The level, placement angle and center of each placed glade are kept in
 * dictionaries, and `gladesMap` records which glade owns each field, for the placement and
 * resource steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Controller.Generator;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.LandPatches;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Rendania.Controllers.Generator
{
    /// <summary>
    /// Generates the settlement's map into the game's state: fields of the map's size, the initial glade at the origin
    /// and the glades of each level around the glades of the level before, land patches in the glades and the natural
    /// resources of the biome's Perlin rules on every field outside the glades. A glade's layout is a glade state whose
    /// fields and objects lie around (0, 0); its deposits, ore and springs get the biome's models for the glade's level.
    /// The same seed gives the same map.
    /// </summary>
    public class MapGenerator : Serviceable
    {
        readonly BiomGenerationModel generation;
        readonly MapData map;
        readonly System.Random rng;
        readonly int seed;

        /// <summary>
        /// Glade level: 0 for the initial glade, one more than the parent's for each child.
        /// `GenerateLevel` picks parents by this value.
        /// </summary>
        readonly Dictionary<GladeState, int> levels = new Dictionary<GladeState, int>();
        /// <summary>
        /// Direction in degrees at which each glade was placed. The initial glade has 0. Levels
        /// with `useInitialAngles` start their children from the parent's angle.
        /// </summary>
        readonly Dictionary<GladeState, float> angles = new Dictionary<GladeState, float>();
        readonly Dictionary<GladeState, Vector2Int> centers = new Dictionary<GladeState, Vector2Int>();

        GameWorldState world;
        /// <summary>
        /// Null on fields outside every glade. It is filled in `AddGlade` and read by placement and
        /// resource generation.
        /// </summary>
        Map<GladeState> gladesMap;

        public MapGenerator(BiomGenerationModel generation, MapData map, System.Random rng, int seed)
        {
            this.generation = generation;
            this.map = map;
            this.rng = rng;
            this.seed = seed;
        }

        public void Generate(GameWorldState world)
        {
            Log.Info($"[Map Gen] Generate map {map.Name} from seed: {seed}");
            this.world = world;
            InjectSeed();
            CreateFields();
            GenerateGlades();
            GenerateLandPatches();
            GenerateResources();
            RestoreSeed();
        }

        void CreateFields()
        {
            world.fields = new Map<FieldState>(map.size.x, map.size.y);
            // Every field starts as sand; land patches change some types later.
            gladesMap = new Map<GladeState>(map.size.x, map.size.y);
            for (int x = 0; x < map.size.x; x++)
            {
                for (int y = 0; y < map.size.y; y++)
                {
                    world.fields.Set(x, y, new FieldState { position = new Vector2Int(x, y), type = FieldType.Sand });
                }
            }
        }

        #region Glades

        void GenerateGlades()
        {
            // Integer halves: a 65×65 map gets origin (32, 32).
            world.origin = new Vector2Int(map.size.x / 2, map.size.y / 2);
            var initial = GetInitialGlade();
            // The initial glade is added directly at the origin, without the `CanBePlaced` check.
            AddGlade(Load(initial), initial.name, world.origin, 0, 0f);

            // Level i places children, at level i + 1, around every glade of level i. The loop
            // order matters, because a level's parents exist only after the previous pass.
            for (int i = 0; i < generation.levels.Length; i++)
            {
                GenerateLevel(generation.levels[i], i);
            }

            // Extra iterations add further children around the glades of a chosen parent level.
            // The extra glades from effects are placed around level-0 glades, that is, the initial
            // glade.
            foreach (var iteration in generation.extraIterations)
            {
                GenerateLevel(iteration.iteration, iteration.parentLevel);
            }

            foreach (var level in EffectsService.GetExtraGlades())
            {
                GenerateLevel(level, 0);
            }
        }

        TextAsset GetInitialGlade()
        {
            // The debug glade takes priority over an effect's replacement, and the replacement
            // over a random pick.
            if (IsDebugMode && Build.debugInitialGlade != null)
            {
                return Build.debugInitialGlade;
            }

            var replacement = EffectsService.InitialGladeReplacement.Value;
            return replacement != null ? replacement : generation.initialGlades.RandomElement(rng);
        }

        void GenerateLevel(GladeLevel level, int parentLevel)
        {
            // `ToList` takes a snapshot, so glades added during this pass are not iterated, and
            // `world.glades` is not changed while it is being enumerated.
            foreach (var parent in world.glades.Where(g => levels[g] == parentLevel).ToList())
            {
                GenerateAround(parent, level, parentLevel + 1);
            }
        }

        // glades one after another clockwise around the parent, each kept only if it fits
        void GenerateAround(GladeState parent, GladeLevel level, int childLevel)
        {
            var angle = level.useInitialAngles ? angles[parent] : (float)rng.NextDouble() * 360f;
            // `amount` is the number of attempts; a child that does not fit is dropped, so fewer
            // may be placed.
            var amount = level.amount.Random(rng);

            for (int i = 0; i < amount; i++)
            {
                var layout = level.glades.GetWeightedRandom(rng);
                var glade = Load(layout);
                // Distance = parent radius about its center + child radius about its layout origin
                // + a random offset. With radii 5 and 3 and an offset of 2, the centers are 10
                // fields apart.
                var distance = GetRadius(parent, centers[parent]) + GetRadius(glade, Vector2Int.zero) + level.parentOffset.Random(rng);
                // The sine is negated: at 0° the direction is (1, 0), and at 90° it is (0, −1).
                var direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), -Mathf.Sin(angle * Mathf.Deg2Rad));
                var deviation = new Vector2(level.randomXDeviation.Random(rng), level.randomYDeviation.Random(rng));
                var offset = direction * distance + deviation;
                var center = centers[parent] + new Vector2Int(Mathf.RoundToInt(offset.x), Mathf.RoundToInt(offset.y));

                if (CanBePlaced(glade, center))
                {
                    AddGlade(glade, layout.name, center, childLevel, angle);
                }

                // The angle advances even after a rejected child, so the next attempt tries a new
                // direction.
                angle += level.angleRange.Random(rng);
            }
        }

        /// <summary>
        /// Each call parses a fresh state, which matters because `AddGlade` changes the object it
        /// is given.
        /// </summary>
        static GladeState Load(TextAsset layout) => JSON.FromJson<GladeState>(layout.text);

        /// <summary>
        /// Largest distance from a field to the center. A layout with no fields makes `Max` throw
        /// `InvalidOperationException`.
        /// </summary>
        static float GetRadius(GladeState glade, Vector2Int center) => glade.fields.Max(f => Vector2.Distance(f, center));

        // inside the map with forest all around, and not next to another glade
        bool CanBePlaced(GladeState layout, Vector2Int center)
        {
            // The strict bounds keep a one-field border free, which also keeps every 3×3 neighbour
            // lookup inside the map. A field fails if it or any of its eight neighbours already
            // belongs to a glade.
            return layout.fields.Select(f => f + center).All(f =>
                f.x > 0 && f.y > 0 && f.x < map.size.x - 1 && f.y < map.size.y - 1 &&
                !Enumerable.Range(-1, 3).Any(x => Enumerable.Range(-1, 3).Any(y => gladesMap.Get(f.x + x, f.y + y) != null)));
        }

        // the layout's fields and objects moved around the center, with the biome's deposits, ore and springs
        void AddGlade(GladeState glade, string layout, Vector2Int center, int level, float angle)
        {
            glade.model = layout;
            glade.fields = glade.fields.Select(f => f + center).ToList();
            // Only the layout's positions are kept. Deposits, ore and springs are rebuilt from the
            // biome, and are dropped when the biome has none for them.
            glade.deposits = (glade.deposits ?? new List<ResourceDepositState>()).Select(d => CreateDeposit(d.field + center, level)).Where(d => d != null).ToList();
            glade.ore = (glade.ore ?? new List<OreState>()).Select(o => CreateOre(o.field + center, level)).Where(o => o != null).ToList();
            glade.springs = (glade.springs ?? new List<SpringState>()).Select(s => CreateSpring(s.field + center)).Where(s => s != null).ToList();
            // Rewards, buildings and relics keep their layout data; `Move` shifts them in place.
            glade.rewards = Move(glade.rewards, center);
            glade.buildings = Move(glade.buildings, center);
            glade.relics = Move(glade.relics, center);

            world.glades.Add(glade);
            levels[glade] = level;
            angles[glade] = angle;
            centers[glade] = center;
            // Fields are marked last, so later `CanBePlaced` calls see this glade.
            glade.fields.ForEach(f => gladesMap.Set(f.x, f.y, glade));
        }

        static List<GladeObjectState> Move(List<GladeObjectState> objects, Vector2Int center)
        {
            // Null lists from the layout JSON become empty lists, so the glade never holds null
            // object lists.
            objects ??= new List<GladeObjectState>();
            objects.ForEach(o => o.field += center);
            return objects;
        }

        ResourceDepositState CreateDeposit(Vector2Int field, int level)
        {
            var chances = Biome.gladesDeposits.levels;
            if (chances.Length == 0)
            {
                return null;
            }

            // Levels beyond the table use its last entry: with 2 entries, level 3 reads index 1.
            // Charges are the model's base plus the effects bonus for its type.
            var model = chances[Mathf.Min(level, chances.Length - 1)].chances.GetWeightedRandom(rng);
            return new ResourceDepositState
            {
                id = StateService.GetUniqueId(),
                model = model.Name,
                field = field,
                charges = model.charges + EffectsService.GetRawDepositsChargesBonus(model.type)
            };
        }

        OreState CreateOre(Vector2Int field, int level)
        {
            var chances = Biome.oreDeposits.levels;
            if (chances.Length == 0)
            {
                return null;
            }

            var model = chances[Mathf.Min(level, chances.Length - 1)].chances.GetWeightedRandom(rng);
            return new OreState { model = model.Name, field = field };
        }

        SpringState CreateSpring(Vector2Int field)
        {
            var waters = Biome.gladesSprings.waters;
            if (waters.Length == 0)
            {
                return null;
            }

            return new SpringState { id = StateService.GetUniqueId(), water = waters.RandomElement(rng).Name, field = field };
        }

        #endregion

        // patches laid centered on random glade fields; effects change how many
        void GenerateLandPatches()
        {
            var container = Biome.landPatches;
            var gladeFields = world.glades.SelectMany(g => g.fields).ToList();
            // Effects can change the container's base `amount`. Each patch is a separate random
            // pick, so patches may overlap, and later ones overwrite earlier types.
            var amount = EffectsService.GetGrassAmount(container.amount);

            for (int i = 0; i < amount; i++)
            {
                LayPatch(container.patches.RandomElement(rng), gladeFields.RandomElement(rng));
            }
        }

        void LayPatch(LandPatchModel patch, Vector2Int center)
        {
            var data = patch.GetFieldsData();
            for (int x = 0; x < patch.size.x; x++)
            {
                for (int y = 0; y < patch.size.y; y++)
                {
                    // Centers the patch. With size 5, x runs from −2 to 2 around the center; with
                    // size 4, from −2 to 1.
                    var field = center + new Vector2Int(x - patch.size.x / 2, y - patch.size.y / 2);
                    // `None` cells leave the field unchanged, and cells outside the map are
                    // skipped.
                    if (data[x, y] != FieldType.None && world.fields.InBounds(field))
                    {
                        world.fields.Get(field).type = data[x, y];
                    }
                }
            }
        }

        // each rule draws its resource where its noise is over its threshold, over the rules before it
        void GenerateResources()
        {
            var rules = Biome.mapResources.resourcesRules;
            var offsets = rules.Select(_ => Perlin.GenerateOffsets()).ToArray();

            // Only fields no glade owns get natural resources.
            foreach (var field in world.fields.objects.Where(f => gladesMap.Get(f.position) == null))
            {
                NaturalResourceModel model = null;
                for (int i = 0; i < rules.Length; i++)
                {
                    var rule = rules[i];
                    // Later rules overwrite earlier ones, so the last rule over its threshold
                    // wins. If rules A and B both pass on a field, B is placed.
                    if (Perlin.GetPerlin(field.position.x, field.position.y, offsets[i], rule.horizontalDistribution, rule.verticalDistribution) > rule.generationTreshold)
                    {
                        model = rule.resource;
                    }
                }

                // A field where no rule passes gets no resource.
                if (model != null)
                {
                    world.naturalResources.Add(field.position, new NaturalResourceState { model = model.Name, field = field.position });
                }
            }
        }

        /// <summary>
        /// Seeds Unity's global random for the run. `RestoreSeed` reseeds it from the tick count,
        /// so gameplay after generation does not repeat the same sequence.
        /// </summary>
        void InjectSeed() => Random.InitState(seed);
        void RestoreSeed() => Random.InitState(Environment.TickCount);
    }
}
