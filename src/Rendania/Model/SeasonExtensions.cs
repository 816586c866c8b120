/*
 * Steps cyclically through the three Season values by their integer value modulo 3; Mod keeps
 * GetPrev non-negative, so 0 wraps to 2.
 */
using Rendania.Services;

namespace Rendania.Model
{
  public static class SeasonExtensions
  {
    public static Season GetNext(this Season s)
    {
      return (Season)((((int)s) + 1) % 3);
    }

    public static Season GetPrev(this Season s)
    {
      return (Season)Mod(((int)s) - 1, 3);
    }

    static int Mod(int x, int m)
    {
      return (x % m + m) % m;
    }
  }
}
