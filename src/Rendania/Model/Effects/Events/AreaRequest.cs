/*
 * Carries a building and a range together as one value.
 */
using Rendania.Buildings;

namespace Rendania.Model.Effects.Events
{
  public class AreaRequest
  {
    public Building building;
    public float range;

    public AreaRequest(Building building, float range)
    {
      this.building = building;
      this.range = range;
    }
  }
}
