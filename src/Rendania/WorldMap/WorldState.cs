/*
 * Defines the serialized world-map save data: the pending won field, year and cycle counters, the
 * seed, and per-field, city, faction and influence records. Dictionaries keyed by Vector3Int or
 * InfluenceSource use DictionaryConverter, because Newtonsoft JSON object keys are strings.
 */
using System.Collections.Generic;
using UnityEngine;
using Rendania.Model.State;
using System.Linq;

namespace Rendania.WorldMap
{
  public class WorldState
  {
    /// <summary>
    /// Null when no finished game is waiting to be turned into a city.
    /// </summary>
    public Vector3Int? wonField;
    public int wonFieldPopulation;
    public int wonFieldScore;

    public int inGameYears;
    public int yearsToStorm;
    public int year;
    public int finishedCycles;
    public int seed;
    public string version;

    [Newtonsoft.Json.JsonConverter(typeof(DictionaryConverter<Vector3Int, WorldFieldState>))]
    public Dictionary<Vector3Int, WorldFieldState> fields = new Dictionary<Vector3Int, WorldFieldState>();

    [Newtonsoft.Json.JsonConverter(typeof(DictionaryConverter<Vector3Int, WorldCityState>))]
    public Dictionary<Vector3Int, WorldCityState> cities = new Dictionary<Vector3Int, WorldCityState>();

    public Dictionary<string, FactionState> factions = new Dictionary<string, FactionState>();
    public List<InfluenceState> influences = new List<InfluenceState>();
    public Queue<string> townsNamesLeft = new Queue<string>();
  }

  public class WorldFieldState
  {
    public Vector3Int field;
    public string biome;
    public string modifier;
    public string worldEvent;
    public bool taken;
    public string faction;
    public string name;
    public bool hasStaticName;
    public bool blocked;

    /// <summary>
    /// A field counts as having an object when its modifier or world event is set, as judged by
    /// IsNotNone.
    /// </summary>
    public bool HasAnyObject => modifier.IsNotNone() || worldEvent.IsNotNone();
    /// <summary>
    /// Any field with an object is blocked, even when the blocked flag is false.
    /// </summary>
    public bool IsBlocked => blocked || HasAnyObject;
  }

  public class WorldCityState
  {
    public Vector3Int field;
    public int startYear;
    public int population;
    public int score;
    public string faction;
  }

  public class FactionState
  {
    public string model;
    /// <summary>
    /// A zero target means the faction has no target yet.
    /// </summary>
    public Vector3Int targetField;
    public Vector3Int destinationField;
    public int targetYear;
    public Queue<string> townsNamesLeft = new Queue<string>();
  }

  public class InfluenceState
  {
    public string faction;
    public int seed;
    public bool prevWinner;
    [Newtonsoft.Json.JsonConverter(typeof(DictionaryConverter<InfluenceSource, int>))]
    public Dictionary<InfluenceSource, int> influencesAmounts;

    [System.Runtime.Serialization.OnDeserialized]
    void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
    {
      // After loading, the dictionary is rebuilt with InfluenceSourceComparer so that key lookups
      // use its equality. A null dictionary is left null.
      if (influencesAmounts != null)
        influencesAmounts = influencesAmounts.ToDictionary(p => p.Key, p => p.Value, default(InfluenceSourceComparer));
    }
  }
}
