/*
 * Tracks registered villagers in three indexes, by id, by race and by profession, and keeps them
 * in step as villagers register, unregister and change jobs. Races gets one empty list per
 * configured race during loading, which Register relies on because race lookups index Races
 * directly. Profession lists are created on first use, and every add to or actual removal from
 * them is reported through GameBlackboardService as WorkerAssigned or WorkerUnassigned. Spawning
 * builds and sets up a villager and fires OnNewVillager, while Register and Unregister fire the
 * change and removal streams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.MapObjects;
using Rendania.Model;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services {
	public class VillagersService : GameService, IVillagersService {
		/// <summary>
		/// Fires with no payload on both Register and Unregister; newVillagerSubject fires on spawn
		/// instead.
		/// </summary>
		private Subject<Unit> villagersChangedSubject = new Subject<Unit>();
		private Subject<Villager> newVillagerSubject = new Subject<Villager>();
		private Subject<Villager> villagerRemovedSubject = new Subject<Villager>();

		public int VillagerCount => Villagers.Count;

		public Dictionary<string, List<Villager>> Professions { get; private set; }
			= new Dictionary<string, List<Villager>>();

		public Dictionary<int, Villager> Villagers { get; private set; }
			= new Dictionary<int, Villager>();

		public Dictionary<string, List<Villager>> Races { get; private set; }
			= new Dictionary<string, List<Villager>>();

		public IObservable<Unit> OnVillagersChanged => villagersChangedSubject;
		public IObservable<Villager> OnNewVillager => newVillagerSubject;

		public IObservable<Villager> OnVillagerRemoved => villagerRemovedSubject;

		/// <summary>
		/// Read from settings on every access rather than cached.
		/// </summary>
		private string DefaultProfession => Serviceable.Settings.DefaultProfession.Name;


		/// <summary>
		/// Register requires each villager's race to be one of these keys, since RegisterRace
		/// indexes Races without a check.
		/// </summary>
		protected override UniTask OnLoading() {
			foreach( RaceModel model in Serviceable.Settings.Races )
				Races[model.Name] = new List<Villager>();
			return UniTask.CompletedTask;
		}


		/// <summary>
		/// Expects the villager to hold the default profession, checked only when
		/// DebugModes.Assertions is on. A null building skips the reservation check. A reserved
		/// workplace logs and returns with nothing changed. Otherwise the indexes update at once,
		/// while ChangeProfession runs fire-and-forget, so the villager's own switch may finish
		/// later than the counts.
		/// </summary>
		public void SetProfession(Villager villager, string profession, ProductionBuilding building, int workplace,
			bool manual = true) {
			// If not coming from default profession, something is wrong
			if( DebugModes.Assertions )
				Assert.IsTrue(villager.Profession == DefaultProfession);

			if( building != null && building.IsWorkplaceReserved(workplace) ) {
				Log.Info(
					$"[Work] {villager} won't start working in {building} on as workplace {workplace} is already reserved!");
				return;
			}

			// Removing before adding makes WorkerUnassigned fire before WorkerAssigned.
			RemoveFromProfession(villager, villager.Profession);
			AddToProfession(villager, profession);
			villager.ChangeProfession(profession, building, workplace, manual).Forget();
		}


		/// <summary>
		/// Inverse of SetProfession: back to the default profession with no building and workplace
		/// -1.
		/// </summary>
		public void ReleaseFromProfession(Villager villager, bool manual = true) {
			// If already in default profession, something is wrong
			if( DebugModes.Assertions )
				Assert.IsFalse(villager.Profession == DefaultProfession);

			RemoveFromProfession(villager, villager.Profession);
			AddToProfession(villager, DefaultProfession);
			villager.ChangeProfession(DefaultProfession, null, -1, manual).Forget();
		}


		public int GetProfessionCount(string profession) {
			if( !Professions.ContainsKey(profession) )
				return 0;

			return Professions[profession].Count;
		}

		/// <summary>
		/// Counts only members of the profession whose Race matches; an unknown or empty profession
		/// gives 0.
		/// </summary>
		public int GetProfessionCount(string race, string profession) {
			if( !Professions.ContainsKey(profession) || Professions[profession].Count == 0 )
				return 0;

			return Professions[profession].Count(v => v.Race == race);
		}

		/// <summary>
		/// With assertions off, an unknown id raises KeyNotFoundException from the dictionary
		/// indexer.
		/// </summary>
		public Villager GetVillager(int id) {
			if( DebugModes.Assertions )
				Assert.IsTrue(Villagers.ContainsKey(id), $"Can't find villager of id {id}");

			return Villagers[id];
		}


		/// <summary>
		/// Dictionary.Add throws on a duplicate id even when assertions are off. The villager joins
		/// the list of its current profession, which fires WorkerAssigned.
		/// </summary>
		public void Register(Villager villager) {
			if( DebugModes.Assertions )
				Assert.IsFalse(Villagers.ContainsKey(villager.Id));

			Villagers.Add(villager.Id, villager);
			RegisterRace(villager);
			AddToProfession(villager, villager.Profession);
			villagersChangedSubject.OnNext(Unit.Default);
		}


		private void RegisterRace(Villager villager) {
			if( DebugModes.Assertions )
				Assert.IsFalse(Races[villager.Race].Contains(villager));

			Races[villager.Race].Add(villager);
		}


		/// <summary>
		/// Subscribers see OnVillagerRemoved before OnVillagersChanged.
		/// </summary>
		public void Unregister(Villager villager) {
			if( DebugModes.Assertions )
				Assert.IsTrue(Villagers.ContainsKey(villager.Id));

			Villagers.Remove(villager.Id);
			UnregisterRace(villager);
			RemoveFromProfession(villager, villager.Profession);
			villagerRemovedSubject.OnNext(villager);
			villagersChangedSubject.OnNext(Unit.Default);
		}

		private void UnregisterRace(Villager villager) {
			if( DebugModes.Assertions )
				Assert.IsTrue(Races[villager.Race].Contains(villager));

			Races[villager.Race].Remove(villager);
		}


		private void AddToProfession(Villager villager, string profession) {
			if( !Professions.ContainsKey(profession) )
				Professions.Add(profession, new List<Villager>());

			Professions[profession].Add(villager);

			Serviceable.GameBlackboardService.WorkerAssigned.OnNext(
				Serviceable.Settings.GetProfessionModel(profession));
		}


		/// <summary>
		/// Indexing throws if the profession never had a list; WorkerUnassigned fires only when the
		/// villager was actually in it.
		/// </summary>
		private void RemoveFromProfession(Villager villager, string profession) {
			if( Professions[profession].Remove(villager) )
				Serviceable.GameBlackboardService.WorkerUnassigned.OnNext(
					Serviceable.Settings.GetProfessionModel(profession));
		}

		public int GetDefaultProfessionAmount() {
			if( !Professions.ContainsKey(DefaultProfession) )
				return 0;

			return Professions[DefaultProfession].Count;
		}

		public int GetRaceAmount(string race) => Races[race].Count;

		/// <summary>
		/// Villagers still in a workplace transition are not counted as free.
		/// </summary>
		public int GetDefaultProfessionAmount(string race) =>
			Races[race].Count(v => v.Profession == DefaultProfession && !v.state.inWorkplaceTransition);

		public int GetHomelessAmount(string race) => Races[race].Count(v => !v.HaveHouse());

		/// <summary>
		/// Prefers a default villager ready for tasks, then falls back to any default villager not
		/// in transition; with assertions off the result can be null.
		/// </summary>
		public Villager GetDefaultProfessionVillager(string race) {
			Villager free = Races[race].FirstOrDefault(v => v.Profession == DefaultProfession && v.IsReadyForTasks());

			if( free != null )
				return free;

			Villager anyVillager =
				Races[race].FirstOrDefault(v => v.Profession == DefaultProfession && !v.state.inWorkplaceTransition);
			if( DebugModes.Assertions )
				Assert.IsNotNull(anyVillager, "Can't find any " + DefaultProfession + " from race " + race + "!");
			return anyVillager;
		}


		/// <summary>
		/// Spawns at the resting hook of the first hearth; First throws if there are no hearths.
		/// </summary>
		public Villager SpawnNewVillager(RaceModel race) {
			Pose pose = Serviceable.BuildingsService.Hearths.Values.First().GetHookFor(AnimHookType.Resting);
			return SpawnNewVillager(race, pose.position, pose.rotation);
		}

		public Villager SpawnNewVillager(RaceModel race, Vector3 position, Quaternion rotation) =>
			SpawnVillagerAt(race, position, rotation);

		/// <summary>
		/// Sex is picked by RNG.Bool and used for both the prefab and state. Race, sex and
		/// profession are written before SetUp runs, and global perks are applied after it, so new
		/// villagers receive perks already granted to everyone.
		/// </summary>
		private Villager SpawnVillagerAt(RaceModel race, Vector3 position, Quaternion rotation) {
			bool male = RNG.Bool();
			Villager newVillager = UnityEngine.Object.Instantiate(race.GetPrefabFor(male));
			newVillager.transform.position = position;
			newVillager.transform.rotation = rotation;
			newVillager.state.race = race.Name;
			newVillager.state.isMale = male;
			newVillager.state.profession = DefaultProfession;
			newVillager.SetUp();
			ApplyInitialEffects(newVillager);
			newVillagerSubject.OnNext(newVillager);
			return newVillager;
		}


		private void ApplyInitialEffects(Villager newVillager) {
			foreach( string perk in Serviceable.StateService.Effects.villagersGlobalPerks )
				newVillager.ApplyOtherPerk(Serviceable.Settings.GetVillagerPerk(perk));
		}


		/// <summary>
		/// Kills the first amount entries of a shuffled snapshot, so the victims are random and
		/// distinct. Amount must not exceed VillagerCount, or indexing the list fails; zero kills
		/// no one.
		/// </summary>
		public void KillVillagers(int amount, VillagerLossType type, string reasonKey) {
			if( DebugModes.Assertions )
				Assert.IsTrue(VillagerCount >= amount, $"Can't kill {amount} villagers - only {VillagerCount} alive");

			List<Villager> deaths = Villagers.Values.ToList().Shuffle();
			for( int i = 0; i < amount; i++ )
				deaths[i].Die(type, reasonKey, true);
		}

		/// <summary>
		/// Same as above but limited to one race; the shuffle works on a new list, leaving Races
		/// unchanged.
		/// </summary>
		public void KillVillagers(string race, int amount, VillagerLossType type, string reasonKey) {
			if( DebugModes.Assertions )
				Assert.IsTrue(GetRaceAmount(race) >= amount,
					$"Can't kill {amount} {race} - only {GetRaceAmount(race)} alive");

			List<Villager> deaths = Races[race].ShuffleToNew();
			for( int i = 0; i < amount; i++ )
				deaths[i].Die(type, reasonKey, true);
		}


		/// <summary>
		/// The key check comes first, so an unknown id returns false instead of reaching
		/// GetVillager.
		/// </summary>
		public bool IsAlive(int id) => Villagers.ContainsKey(id) && GetVillager(id).state.isAlive;

		/// <summary>
		/// Compares the villager's profession model with the configured default model using ==.
		/// </summary>
		public bool HasDefaultProfession(int id) =>
			IsAlive(id) && GetVillager(id).professionModel == Serviceable.Settings.DefaultProfession;
	}
}
