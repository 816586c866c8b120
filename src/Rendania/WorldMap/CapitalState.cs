/*
 * Holds capital upgrade progress keyed by upgrade name: unlocked sets, the price paid per unlock,
 * and refund counts. The hash sets ignore duplicate names.
 */
using System.Collections.Generic;
using Rendania.Model;
using Newtonsoft.Json;

namespace Rendania.WorldMap
{
  public class CapitalState
  {
    public HashSet<string> unlockedUpgrades = new HashSet<string>();
    public HashSet<string> currentCycleUnlockedUpgrades = new HashSet<string>();
    public Dictionary<string, MetaCurrency[]> unlockedUpgradesPrices = new Dictionary<string, MetaCurrency[]>();

    public Dictionary<string, int> upgradesRefunds = new Dictionary<string, int>();
  }
}
