/*
 * Concrete road building. SetUp links the model and state; Restore also rebuilds a saved road;
 * Place commits a road at a given position without the interactive placing loop.
 */
using System;
using Rendania.Model;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings
{
    public class Road : Building
    {
        public RoadState state;
        public RoadModel model;
        public  RoadView view;

        public override BuildingState BuildingState => state;

        public override BuildingView BuildingView => view;

        public override BuildingModel BuildingModel => model;

        public void SetUp(RoadModel model, RoadState state)
        {
            this.model = model;
            this.state = state;
        }

        public void Restore(RoadModel model, RoadState state)
        {
            SetUp(model, state);
            RestoreBuilding();
        }

        /// <summary>
        /// The position is set directly, and ManualPlacingFinished then handles grid placement,
        /// state registration and construction.
        /// </summary>
        public void Place(Vector3 pos)
        {
            transform.position = pos;
            SetPosition(pos);
            ManualPlacingFinished();
        }

        /// <summary>
        /// Finished roads are registered both as buildings and with the road network.
        /// </summary>
        protected override void Register()
        {
            GameMB.BuildingsService.Register(this);
            GameMB.RoadsService.PlaceRoad(this);
        }

        protected override void Unregister()
        {
            GameMB.BuildingsService.Unregister(this);
            GameMB.RoadsService.RemoveRoad(this);
            GameMB.GameBlackboardService.RoadRemoved.OnNext(this);
        }

        /// <summary>
        /// Road state is registered in RegisterState during placing and dropped here when a placed
        /// road is removed.
        /// </summary>
        protected override void OnRemoved()
        {
            GameMB.StateService.Unregister(state);
        }

        protected override void OnFinished()
        {
            GameMB.GameBlackboardService.RoadFinished.OnNext(this);
        }

        protected override void OnPicked()
        {
            Rendania.Buildings.UI.SimplePanel.Instance.Show(this);
        }

        protected override void OnPlacingStarted()
        {
            view.ShowPlacingStarted(this);
        }

        protected override void OnPlaced()
        {
            view.ShowPlaced();
        }

        protected override void RegisterState()
        {
            GameMB.StateService.Register(state);
        }

        public bool HasSameRoad(int x, int y)
        {
            return GameMB.RoadsService.HasSameRoad(x, y, this);
        }

        /// <summary>
        /// Roads can be picked only in destruction mode or while still under construction.
        /// </summary>
        public override bool CanBePicked()
        {
            return GameMB.ModeService.BuildingDestructionMode.Value || !state.finished;
        }
    }


    [Serializable]
    public class RoadState : BuildingState
    {
        /// <summary>
        /// Parameterless constructor for JSON deserialization only.
        /// </summary>
        [JsonConstructor]
        RoadState() { }

        public RoadState(RoadModel model, int id, int rotation, Good[] requiredGoods)
            : base(model, id, rotation, requiredGoods) { }
    }
}
