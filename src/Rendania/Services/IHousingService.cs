/*
 * Checks whether a house, or a field of a given size, is within hearth range.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Services {
public interface IHousingService : IGameService {
  bool IsInHearthRange(House house);
  bool IsInHearthRange(Vector2Int field, Vector2Int size);
}
}
