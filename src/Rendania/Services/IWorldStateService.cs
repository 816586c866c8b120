/*
 * Declares world map state: fields and cities keyed by Vector3Int, a list of influences, factions
 * keyed by string, and the WorldState itself. It provides display names, influencing modifiers and
 * random town names, and calls to save, clear a city and reset a field.
 */
using System.Collections.Generic;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Services {
public interface IWorldStateService : IMetaService {

  Dictionary<Vector3Int, WorldFieldState> Fields { get; }
  Dictionary<Vector3Int, WorldCityState> Cities { get; }
  List<InfluenceState> Influences { get; }
  Dictionary<string, FactionState> Factions { get; }

  WorldState WorldState { get; }

  void SaveState();
  string GetDisplayNameFor(Vector3Int field);
  string GetDisplayNameForCity(Vector3Int field);

  WorldFieldState GetField(Vector3Int field);

  List<string> GetModifiersInfluencing(Vector3Int cubicPos);

  string GetRandomTownName();

  string GetRandomTownNameFor(string faction);
  void ClearCity(Vector3Int any);

  bool IsCity(Vector3Int field);
  void ResetField(WorldFieldState field);

}
}
