/*
 * Saved state of the generated world: its origin, seed, map name and whether generation has run,
 * plus the field map, the glades and the objects stored by position.
 */
using System.Collections.Generic;
using Rendania.Controller.Generator;
using Rendania.MapObjects;
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Model.State
{
    public class GameWorldState
    {
        public Vector2Int origin;
        public int seed;
        public string map;
        public bool generated;

        /// <summary>
        /// Has no initializer, so it stays null until something assigns it, unlike the collections
        /// below it.
        /// </summary>
        public Map<FieldState> fields;
        public List<GladeState> glades = new List<GladeState>();

        /// <summary>
        /// Json.NET writes dictionary keys as strings, so each dictionary keyed by Vector2Int is
        /// given a DictionaryConverter for that key type.
        /// </summary>
        [JsonConverter(typeof(DictionaryConverter<Vector2Int, NaturalResourceState>))]
        public Dictionary<Vector2Int, NaturalResourceState> naturalResources = new Dictionary<Vector2Int, NaturalResourceState>();

        [JsonConverter(typeof(DictionaryConverter<Vector2Int, ResourceDepositState>))]
        public Dictionary<Vector2Int, ResourceDepositState> deposits = new Dictionary<Vector2Int, ResourceDepositState>();

        [JsonConverter(typeof(DictionaryConverter<Vector2Int, SpringState>))]
        public Dictionary<Vector2Int, SpringState> springs = new Dictionary<Vector2Int, SpringState>();

        [JsonConverter(typeof(DictionaryConverter<Vector2Int, OreState>))]
        public Dictionary<Vector2Int, OreState> ore = new Dictionary<Vector2Int, OreState>();
    }
}
