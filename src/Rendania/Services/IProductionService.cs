/*
 * Records produced goods and served needs and exposes them as streams. A Subject carries every
 * production event. Per-good observables give amounts, cycles and building events, and a per-need
 * observable counts serving.
 */
using Rendania.Buildings;
using Rendania.Model;
using System;
using System.Collections.Generic;
using UniRx;

namespace Rendania.Services
{
    public interface IProductionService : IGameService
    {
        Subject<BuildingProductionEvent> OnAnyProduction { get; }

        void GoodProduced(Good good, BuildingModel building);
        /// <summary>
        /// Takes an IList for a batch, while GoodProduced takes a single Good; both carry the
        /// producing BuildingModel.
        /// </summary>
        void GoodsProduced(IList<Good> good, BuildingModel building);
        void NeedServed(string need);
        IObservable<int> OnGoodProducedAmount(string good);
        IObservable<int> OnGoodProducedCycles(string good);
        IObservable<BuildingProductionEvent> OnProducedInBuilding(string good);
        IObservable<int> OnNeedServed(string need);
    }
}
