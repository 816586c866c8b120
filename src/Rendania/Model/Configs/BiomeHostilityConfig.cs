/*
 * Holds per-source hostility points and labels, together with resolve-effect texts and a
 * woodcutter profession reference. Lookups by source use a dictionary built on first use with
 * HostilitySourceComparer as its key comparer, so every public query calls EnsureCache first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.State;
using UnityEngine;
using UnityEngine.Assertions;

// ReSharper disable InconsistentNaming

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Biome Hostility")]
    public class BiomeHostilityConfig : SO
    {
        public ResolveEffectModel resolveEffect;
        public LocaText resolveEffectFormatedName;
        public LocaText resolveEffectFormatedDescription;
        public ProfessionModel woodcutterProfession;
        public HostilitySourceConfig[] sources;

        [Serializable]
        public class HostilitySourceConfig
        {
            public HostilitySource source;
            public int points;
            public LocaText label;
        }

        Dictionary<HostilitySource, HostilitySourceConfig> sourcesCache;

        /// <summary>
        /// With assertions on, a missing source fails with a message naming this asset. With them
        /// off, the dictionary indexer throws KeyNotFoundException instead.
        /// </summary>
        public int GetPointsFor(HostilitySource source)
        {
            EnsureCache();
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(sourcesCache.ContainsKey(source), $"{source} is not defined in {Name}");
            }

            return sourcesCache[source].points;
        }

        /// <summary>
        /// Lets callers check for a source before calling GetPointsFor or GetLabelFor, which do not
        /// tolerate a missing one.
        /// </summary>
        public bool HasSource(HostilitySource source)
        {
            EnsureCache();
            return sourcesCache.ContainsKey(source);
        }

        public LocaText GetLabelFor(HostilitySource source)
        {
            EnsureCache();
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(sourcesCache.ContainsKey(source), $"{source} is not defined in {Name}");
            }

            return sourcesCache[source].label;
        }

        void EnsureCache()
        {
            // The dictionary is built only once. Duplicate sources in the array make ToDictionary
            // throw, and later edits to sources are not picked up.
            sourcesCache ??= sources.ToDictionary(hs => hs.source, hs => hs, new HostilitySourceComparer());
        }
    }
}
