/*
 * Indexes springs by grid field and by id, groups available springs by name, and takes notice of
 * extractors placed or removed. It exposes highlight Subjects and a reactive harvest request, and
 * can take springs off the grid and return them.
 */
using Rendania.Buildings;
using Rendania.MapObjects;
using UniRx;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Services
{
    public interface ISpringsService : IGameService
    {
        ReactiveProperty<HarvestRequest> CurrentHarvestRequest { get; }

        Subject<Extractor> OnHighlightRequested { get; }
        Subject<Extractor> OnUnhiglightRequested { get; }
        /// <summary>
        /// Keyed by field, so each field holds at most one Spring. The id overloads below give a
        /// second lookup route.
        /// </summary>
        Dictionary<Vector2Int, Spring> Springs { get; }
        Dictionary<string, List<Spring>> AvailableSprings { get; }

        void Register(Spring deposit);
        void Unregister(Spring deposit);
        bool HasSpring(Vector2Int field);
        Spring GetSpring(Vector2Int field);
        bool IsSpringField(Vector2Int field);
        bool HasSpring(int id);
        Spring GetSpring(int id);
        void ExtractorPlaced(Extractor extractor);
        void ExtractorRemoved(Extractor extractor);
        /// <summary>
        /// RemoveSpringsFromGrid and ReturnSpringsOnGrid form a pair, but nothing in the interface
        /// ties their calls together.
        /// </summary>
        void RemoveSpringsFromGrid();
        void ReturnSpringsOnGrid();
        bool CanExtract(Extractor extractor);
    }
}
