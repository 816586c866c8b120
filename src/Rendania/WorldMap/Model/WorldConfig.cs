/*
 * Asset holding world-map settings. It covers the capital biome, the generation model, the default
 * city prefab, the fog switch, city sprites, map and trade distances, year counts, and a default
 * list of city names.
 */
using Rendania.Services;
using Rendania.WorldMap.Controllers;
using UnityEngine;

namespace Rendania.WorldMap.Model
{
    [CreateAssetMenu(menuName = "Rendania/Configs/World")]
    public class WorldConfig : SO
    {
        public BiomeModel capitalBiome;
        /// <summary>
        /// The fog renderer reads generationModel.size both to rebuild its mask and to derive its
        /// shader scale.
        /// </summary>
        public WorldGenerationModel generationModel;
        
        [Header("Prefabs")]
        public WorldCity cityDefaultPrefab;

        [Header("Fog of War")]
        public bool isFogActive;

        [Header("Display")]
        public Sprite[] citiesSprites;

        [Header("Map")]
        public int capitalRange = 1;
        [Header("Map")]
        public int minYearsToStart = 2;
        public int yearsBetweenStorms = 30;
        public int maxDistanceToStartTown = 4;
        public int revealDistance = 2;


        
        [Header("Trade")]
        public int tradeRoutesDistance = 4;
        
        /// <summary>
        /// These defaults are set in code. Once the asset is saved, Unity's serialized values take
        /// their place.
        /// </summary>
        public string[] citiesNames =
        {
            "Windermere",
            "Northon",
            "Garen's Well",
            "Wandermere",
            "Kinallen",
            "Rochdale",
            "Langdale",
            "Northbury",
            "Hollyhead",
            "Ferncomb",
            "Wakefield",
            "Orkney",
            "Luton",
            "Aethelney",
            "Penzance",
            "Sutton",
            "Skegness",
            "Roselake",
            "Porthaethwidge",
            "Blencalgo",
        };
    }
}
