/*
 * Declares the resource-deposit registry: deposits are registered, looked up by grid field or by
 * id, grouped under string keys, matched to gatherer hut models and reprioritised. Three Subjects
 * carry highlight and removal requests, each with the hut or deposit as its payload.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IDepositsService : IGameService
    {
        Subject<GathererHut> OnHighlightRequested { get; }
        Subject<GathererHut> OnUnhiglightRequested { get; }
        Subject<ResourceDeposit> OnDepositRemovalRequested { get; }

        /// <summary>
        /// Deposits is keyed by grid field, the same Vector2Int key that the field-based HasDeposit
        /// and GetDeposit use.
        /// </summary>
        Dictionary<Vector2Int, ResourceDeposit> Deposits { get; }
        Dictionary<string, List<ResourceDeposit>> AvailableDeposits { get; }
        Dictionary<ResourceDepositModel, List<GathererHutModel>> HutsMatrix { get; }

        void Register(ResourceDeposit deposit);
        void Unregister(ResourceDeposit deposit);
        /// <summary>
        /// HasDeposit and GetDeposit each have a field overload and an id overload, so every Get
        /// has a matching Has check for the same kind of key.
        /// </summary>
        bool HasDeposit(Vector2Int field);
        ResourceDeposit GetDeposit(Vector2Int field);
        bool InDistance(GathererHut hut, ResourceDeposit deposit);
        bool HasDeposit(int id);
        ResourceDeposit GetDeposit(int id);
        /// <summary>
        /// Priority can be changed globally or for a single deposit, and both take the new value as
        /// an int.
        /// </summary>
        void ChangeGlobalPriorityTo(ResourceDeposit deposit, int newValue);
        void ChangePriorityTo(ResourceDeposit deposit, int newValue);
    }
}
