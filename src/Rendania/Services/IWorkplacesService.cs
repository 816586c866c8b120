/*
 * Declares villager perk handling on workplaces, keyed either by a BuildingModel or by a
 * ProductionBuilding instance. It also receives notices of villager deaths and profession changes,
 * and lists perks by building name.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;

namespace Rendania.Services {
public interface IWorkplacesService : IGameService {

  void AddPerk(BuildingModel building, VillagerPerkModel perk);
  void RemovePerk(BuildingModel building, VillagerPerkModel perk);

  void AddPerk(ProductionBuilding building, VillagerPerkModel perk);
  void RemovePerk(ProductionBuilding building, VillagerPerkModel perk);

  /// <summary>
  /// HasPerk exists only for the ProductionBuilding form, not for BuildingModel.
  /// </summary>
  bool HasPerk(ProductionBuilding building, VillagerPerkModel perk);

  void VillagerDied(Villager villager);

  void ProfessionChanged(Villager villager, int buildingId);

  List<string> GetPerksFor(string building);

}
}
