/*
 * Danger grades; as declared, None is 0 and Forbidden is 3.
 */
namespace Rendania.Buildings
{
  public enum DangerLevel
  {
    None,
    Negative,
    Dangerous,
    Forbidden
  }
}
