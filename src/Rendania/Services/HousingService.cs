using System.Linq;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Services {
// A house (or the place planned for one) is in a hearth's range when the range of a hearth reaches its center.
public class HousingService : GameService, IHousingService {

  public bool IsInHearthRange(House house) => IsInHearthRange(house.Center);

  public bool IsInHearthRange(Vector2Int field, Vector2Int size)
    => IsInHearthRange(new Vector3(field.x + size.x / 2f, 0f, field.y + size.y / 2f));

  private static bool IsInHearthRange(Vector3 center)
    => Serviceable.BuildingsService.Hearths.Values.Any(h => h.IsInRange(center));
}
}
