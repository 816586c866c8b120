/*
 * Declares the villager registry: a count, villagers by int id, and villager lists grouped by
 * profession name and by race name. UniRx streams report any change, new villagers and removed
 * villagers. Profession assignment binds a villager to a production building and a workplace
 * index, and counts can be read by race, by profession or by both. Villagers are spawned from a
 * RaceModel, optionally at a position and rotation, and killed in bulk by amount.
 */
using System;
using System.Collections.Generic;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UniRx;
using UnityEngine;
using Unit = UniRx.Unit;

namespace Rendania.Services {
public interface IVillagersService : IGameService {

  int VillagerCount { get; }
  Dictionary<int, Villager> Villagers { get; }
  Dictionary<string, List<Villager>> Professions { get; }
  Dictionary<string, List<Villager>> Races { get; }

  /// <summary>
  /// Carries only UniRx Unit, so subscribers learn that something changed and must read the
  /// dictionaries for details.
  /// </summary>
  IObservable<Unit> OnVillagersChanged { get; }
  IObservable<Villager> OnNewVillager { get; }
  IObservable<Villager> OnVillagerRemoved { get; }

  int GetProfessionCount(string profession);
  int GetProfessionCount(string race, string profession);

  /// <summary>
  /// The manual flag defaults to true here and in SetProfession.
  /// </summary>
  void ReleaseFromProfession(Villager villager, bool manual = true);
  void SetProfession(Villager villager, string profession, Buildings.ProductionBuilding building, int workplace,
    bool manual = true);

  Villager GetVillager(int id);

  void Register(Villager villager);
  void Unregister(Villager villager);

  bool IsAlive(int id);
  bool HasDefaultProfession(int id);

  /// <summary>
  /// Returns number of villagers for given Race
  /// </summary>
  int GetRaceAmount(string race);

  int GetDefaultProfessionAmount();
  int GetDefaultProfessionAmount(string race);
  int GetHomelessAmount(string race);
  Villager GetDefaultProfessionVillager(string race);

  Villager SpawnNewVillager(RaceModel race);
  Villager SpawnNewVillager(RaceModel race, Vector3 position, Quaternion rotation);

  /// <summary>
  /// Bulk removal by amount with a loss type and reason key; the overload below limits it to one
  /// race given by name.
  /// </summary>
  void KillVillagers(int amount, VillagerLossType type, string reasonKey);

  void KillVillagers(string race, int amount, VillagerLossType type, string reasonKey);

}
}
