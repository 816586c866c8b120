using System.Collections.Generic;
using Rendania.MapObjects;
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Model.State
{
    public class GameWorldState
    {
        public Vector2Int origin;

        [JsonConverter(typeof(DictionaryConverter<Vector2Int, OreState>))]
        public Dictionary<Vector2Int, OreState> ore = new Dictionary<Vector2Int, OreState>();
    }
}
