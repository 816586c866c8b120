/*
 * Compares InfluenceSource values with == and hashes each one by its int cast, for use as a
 * dictionary key comparer.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.WorldMap {
  public struct InfluenceSourceComparer : IEqualityComparer<InfluenceSource> {
    public bool Equals(InfluenceSource x, InfluenceSource y) => x == y;
    public int GetHashCode(InfluenceSource obj) => (int)obj;
  }
}
