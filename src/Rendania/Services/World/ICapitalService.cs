/*
 * Declares capital progression. Integer levels exist per structure and per upgrade, and the
 * purchase check takes a structure and an upgrade together while Buy takes only the upgrade.
 * Counts of unlocked upgrades and whether any was bought can be read.
 */
using Rendania.WorldMap;

namespace Rendania.Services.World {
public interface ICapitalService : IService {

  int GetStructureLevel(CapitalStructureModel structure);
  int GetUpgradeLevel(CapitalUpgradeModel upgrade);
  bool IsUnlocked(CapitalUpgradeModel upgrade);
  bool CanUnlockUpgradesFromLevel(int level);
  bool IsLevelCurrentInProgress(int level);

  bool CanBeBought(CapitalStructureModel structure, CapitalUpgradeModel upgrade);
  bool IsReached(CapitalStructureModel structure, CapitalUpgradeModel upgrade);
  void Buy(CapitalUpgradeModel upgrade);

  int CountUnlockedUpgrades();
  bool AnyUpgradeBought();

}
}
