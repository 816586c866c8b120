/*
 * Plain holder pairing a seasonal effect name with its SeasonEffectType, which either constructor
 * can set.
 */
namespace Rendania.Model
{
  public class SeasonalEffect
  {
    public string name;
    public SeasonEffectType type;

    public SeasonalEffect() { }

    public SeasonalEffect(string name, SeasonEffectType type)
    {
      this.name = name;
      this.type = type;
    }
  }
}
