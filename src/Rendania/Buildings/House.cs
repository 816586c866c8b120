/*
 * Building that houses villagers of its model's races and serves its model's needs without taking
 * any goods. Residents are kept as villager ids in the serialized HouseState. Join only adds an
 * id; Leave removes it, clears the villager's house field and refreshes its housing needs.
 * Capacity comes from the effects service, so free places can fall below zero if capacity shrinks.
 * Each slow update refreshes the view from the resident count and hearth status. SetUp must run
 * before the restore steps, since they read the state it assigns.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Buildings {
public class House : Building, INeedProvider {
	public HouseState state;
	public HouseView view;
	public HouseModel model;
	public BuildingBlight blight;

	public Building Building => this;
	public bool RequireEntrance => true;

	public override BuildingState BuildingState => state;
	public override BuildingView BuildingView => view;
	public override BuildingModel BuildingModel => model;

	public void SetUp(HouseModel model, HouseState state) {
		this.model = model;
		this.state = state;
		blight.SetUp(this, state.blight);
	}

	public void Restore(HouseModel model, HouseState state) {
		SetUp(model, state);
		RestoreBuilding();
		RestoreView();
	}

	void RestoreView() {
		UpdateView();
	}

	protected override void Register() {
		GameMB.BuildingsService.Register(this);
	}

	protected override void Unregister() {
		GameMB.BuildingsService.Unregister(this);
	}

	/// <summary>
	/// Uses &lt;= so a house whose capacity fell below its resident count still counts as full.
	/// </summary>
	public bool IsFull() => GetPlacesLeft() <= 0;

	/// <summary>
	/// Example: capacity 4 with 5 residents gives -1.
	/// </summary>
	public int GetPlacesLeft() => GetHousingPlaces() - state.residents.Count;

	public int GetHousingPlaces() => GameMB.EffectsService.GetHouseCapacity(model);


	/// <summary>
	/// Only records the id and does not touch the villager's own state. The full and duplicate
	/// checks run only when debug assertions are on.
	/// </summary>
	public void Join(Villager villager) {
		if (DebugModes.Assertions) {
			Assert.IsFalse(IsFull());
			Assert.IsFalse(state.residents.Contains(villager.Id));
		}

		if (DebugModes.DeepLogs) {
			Log.Info($"[Housing] {villager} will move into {this}. {GetPlacesLeft()} places left.");
		}

		state.residents.Add(villager.Id);
	}

	public void Leave(Villager villager) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(state.residents.Contains(villager.Id));
		}

		if (DebugModes.DeepLogs) {
			Log.Info($"[Housing] {villager} will leave {this}. {GetPlacesLeft()} places left.");
		}

		state.residents.Remove(villager.Id);
		villager.state.house = 0;
		villager.needsBrain.RefreshHousingNeeds();
	}

	/// <summary>
	/// Resolves the id through the villagers service, then runs the full Leave, including the
	/// villager's needs refresh.
	/// </summary>
	public void Leave(int villagerId) => Leave(GameMB.VillagersService.GetVillager(villagerId));

	protected override void OnSlowUpdate() {
		UpdateView();
	}

	void UpdateView() {
		view.ShowInhabited(state.residents.Count);
		// Unfinished houses always report access, so only a finished house outside hearth range
		// shows the missing-hearth icon.
		view.ShowHearthStatus(!state.finished || state.inHearthRange);
	}

	/// <summary>
	/// Every resident is told first. The HouseRemoved event goes out only for finished houses, and
	/// state is unregistered only if it was registered when placed.
	/// </summary>
	protected override void OnRemoved() {
		foreach (var id in state.residents) {
			GameMB.VillagersService.GetVillager(id).ReactToRemovedHouse();
		}

		if (state.finished) {
			GameMB.GameBlackboardService.HouseRemoved.OnNext(this);
		}
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() => UI.HousePanel.Preview.Show(this);

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlacingCanceled() => view.ShowPlacingCanceled();
	protected override void OnPlaced() => view.ShowPlaced();
	protected override void OnMoved() => view.ShowMoved();

	protected override void RegisterState() => GameMB.StateService.Register(state);

	public bool CanHouse(RaceModel race) => model.housingRaces.Contains(race);

	public bool CanServe(NeedModel need) => HasRecipeFor(need);

	public bool HasRecipeFor(NeedModel need) => model.servedNeeds.Contains(need);

	/// <summary>
	/// Serving takes no goods; it only records the need in stats and production.
	/// </summary>
	public void Serve(Villager villager, NeedModel need) {
		OnNeedServed(need);
	}
	void OnNeedServed(NeedModel need) {
		GameMB.StatsService.NeedSatisfied(need.Name);
		GameMB.ProductionService.NeedServed(need.Name);
	}
	protected override void OnFinished() => GameMB.GameBlackboardService.HouseFinished.OnNext(this);

	/// <summary>
	/// Blight applies only when the model has cysts and the blight condition is active.
	/// </summary>
	public override bool HasBlight() => model.cystsAmount > 0 && GameMB.ConditionsService.IsBlightActive();
	public override BuildingBlight GetBuildingBlight() => blight;


	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
		this.EnsureComponent(blight, out blight);
	}
}
[System.Serializable]
public class HouseState : BuildingState {
	public bool inHearthRange;
	public BlightState blight;
	/// <summary>
	/// Villager ids; their count drives IsFull and the inhabited animation.
	/// </summary>
	public List<int> residents = new();

	/// <summary>
	/// Parameterless constructor used when deserializing from JSON.
	/// </summary>
	[JsonConstructor]
	HouseState () { }

	public HouseState (HouseModel model, int id, int rotation, Model.Good[] requiredGoods) : base(model, id, rotation, requiredGoods) {
		// Blight state is sized from the model's cyst count and tied to this building id.
		blight = BuildingState.CreateBlightState(model.cystsAmount, id);
	}
}
}
