/*
 * Manages perks granted to workers through their workplace, stored in saved state in two maps: by
 * building type name and by building instance id. Adding or removing a perk updates the map and
 * applies it to, or strips it from, current workers at once. On a job change, every workplace perk
 * recorded on the villager is undone, then race characteristics for the new building's tags and
 * both perk lists are applied. Applied names are recorded on the villager so they can be undone
 * later, and instance entries are dropped when a finished building is removed.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Effects;
using UniRx;

namespace Rendania.Services {
	public class WorkplacesService : GameService, IWorkplacesService {
		/// <summary>
		/// Looked up through StateService on every access, so these follow whichever state is
		/// loaded.
		/// </summary>
		private Dictionary<string, List<string>> Perks => Serviceable.StateService.Buildings.workplacesPerks;
		private Dictionary<int, List<string>> PerksById => Serviceable.StateService.Buildings.workplacesPerksById;

		protected override UniTask OnLoading() {
			PrepareForEvents();
			return base.OnLoading();
		}

		/// <summary>
		/// The subscription lasts until destroyDisposables is disposed.
		/// </summary>
		private void PrepareForEvents() {
			Serviceable.GameBlackboardService.FinishedBuildingRemoved
				.Where(b => PerksById.ContainsKey(b.Id))
				.Subscribe(b => {
					PerksById.Remove(b.Id);
				})
				.AddTo(destroyDisposables);
		}

		/// <summary>
		/// Workers are matched by comparing their workplace's BuildingModel with == to the given
		/// model.
		/// </summary>
		public void AddPerk(BuildingModel building, VillagerPerkModel perk) {
			EnsureBuilding(building.Name);
			Perks[building.Name].Add(perk.Name);

			foreach( Villager villager in Serviceable.VillagersService.Villagers.Values ) {
				if( villager.HasWorkplace() && villager.GetWorkplace().BuildingModel == building )
					ApplyVillagerPerk(villager, perk);
			}
		}

		/// <summary>
		/// List.Remove drops only the first matching name, so a perk added twice needs two
		/// removals.
		/// </summary>
		public void RemovePerk(BuildingModel building, VillagerPerkModel perk) {
			EnsureBuilding(building.Name);
			Perks[building.Name].Remove(perk.Name);

			foreach( Villager villager in Serviceable.VillagersService.Villagers.Values ) {
				if( villager.HasWorkplace() && villager.GetWorkplace().BuildingModel == building )
					RemoveVillagerPerk(villager, perk);
			}
		}

		public List<string> GetPerksFor(string building) {
			EnsureBuilding(building);
			return Perks[building];
		}

		public void EnsureBuilding(string building) {
			if( !Perks.ContainsKey(building) )
				Perks.Add(building, new List<string>());
		}


		/// <summary>
		/// Walks the building's worker ids and skips any that are not alive.
		/// </summary>
		public void AddPerk(ProductionBuilding building, VillagerPerkModel perk) {
			EnsureBuilding(building.Id);
			PerksById[building.Id].Add(perk.Name);

			foreach( int id in building.Workers ) {
				if( Serviceable.VillagersService.IsAlive(id) )
					ApplyVillagerPerk(Serviceable.VillagersService.GetVillager(id), perk);
			}
		}


		public void RemovePerk(ProductionBuilding building, VillagerPerkModel perk) {
			EnsureBuilding(building.Id);
			PerksById[building.Id].Remove(perk.Name);

			foreach( int id in building.Workers ) {
				if( Serviceable.VillagersService.IsAlive(id) )
					RemoveVillagerPerk(Serviceable.VillagersService.GetVillager(id), perk);
			}
		}

		/// <summary>
		/// Unlike GetPerksFor, this never creates an entry for the building.
		/// </summary>
		public bool HasPerk(ProductionBuilding building, VillagerPerkModel perk) =>
			PerksById.ContainsKey(building.Id) && PerksById[building.Id].Contains(perk.Name);


		/// <summary>
		/// Returns the list held in state itself, so changes a caller makes to it change saved
		/// state.
		/// </summary>
		public List<string> GetPerksFor(int buildingId) {
			EnsureBuilding(buildingId);
			return PerksById[buildingId];
		}


		public void EnsureBuilding(int buildingId) {
			if( !PerksById.ContainsKey(buildingId) )
				PerksById.Add(buildingId, new List<string>());
		}


		/// <summary>
		/// Perks always come off first; an id of 0 or below only leaves, with no new workplace
		/// joined.
		/// </summary>
		public void ProfessionChanged(Villager villager, int buildingId) {
			WorkplaceLeft(villager);

			if( buildingId > 0 )
				WorkplaceJoined(villager, buildingId);
		}


		public void VillagerDied(Villager villager) => WorkplaceLeft(villager);


		private void WorkplaceLeft(Villager villager) => RemovePerks(villager);


		private void WorkplaceJoined(Villager villager, int buildingId) =>
			AddPerksFor(villager, GetBuilding(buildingId));


		/// <summary>
		/// Global effects are removed with EffectContextType.None and 0, matching how
		/// ApplyGlobalEffect applied them, and both record lists are cleared afterwards.
		/// </summary>
		private void RemovePerks(Villager villager) {
			foreach( string perk in villager.Perks.workplacePerks )
				Serviceable.Settings.GetVillagerPerk(perk).Remove(villager);

			foreach( string globalPerk in villager.Perks.workplaceGlobalPerks )
				Serviceable.Settings.GetEffect(globalPerk).Remove(EffectContextType.None, 0);

			villager.Perks.workplacePerks.Clear();
			villager.Perks.workplaceGlobalPerks.Clear();
		}

		/// <summary>
		/// Sources are applied in order: race characteristics for each building tag, then type-wide
		/// perks, then perks of this instance.
		/// </summary>
		private void AddPerksFor(Villager villager, Building building) {
			foreach( BuildingTagModel tag in building.BuildingModel.tags ) {
				if( villager.raceModel.HasCharacteristicsFor(tag) )
					Apply(villager, villager.raceModel.GetCharacteristicsFor(tag));
			}

			foreach( string perkName in GetPerksFor(building.Name) )
				ApplyVillagerPerk(villager, Serviceable.Settings.GetVillagerPerk(perkName));

			foreach( string perkName in GetPerksFor(building.Id) )
				ApplyVillagerPerk(villager, Serviceable.Settings.GetVillagerPerk(perkName));
		}

		private void Apply(Villager villager, RaceCharacteristicModel model) {
			if( model.effect != null )
				ApplyVillagerPerk(villager, model.effect);

			if( model.globalEffect != null )
				ApplyGlobalEffect(villager, model.globalEffect);
		}

		/// <summary>
		/// The name is recorded so RemovePerks can undo the perk when the villager leaves.
		/// </summary>
		private void ApplyVillagerPerk(Villager villager, VillagerPerkModel perk) {
			perk.Apply(villager);
			villager.Perks.workplacePerks.Add(perk.Name);
		}

		private void ApplyGlobalEffect(Villager villager, EffectModel reward) {
			reward.Apply(EffectContextType.None, 0);
			villager.Perks.workplaceGlobalPerks.Add(reward.Name);
		}

		/// <summary>
		/// Only the first recorded occurrence of the name is dropped.
		/// </summary>
		private void RemoveVillagerPerk(Villager villager, VillagerPerkModel perk) {
			villager.Perks.workplacePerks.Remove(perk.Name);
			perk.Remove(villager);
		}

		private Building GetBuilding(int buildingId) => Serviceable.BuildingsService.GetBuilding(buildingId);
	}
}
