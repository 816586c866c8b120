using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The springs on the map, by field and by their water. An extractor finished over a spring takes it off the grid
    // until the extractor is removed; while an extractor is being placed the free springs leave the grid for a while.
    public class SpringsService : GameService, ISpringsService
    {
        /// <summary>
        /// Springs under a finished extractor. They stay in Springs, so HasSpring still finds them,
        /// but they leave AvailableSprings and the free set.
        /// </summary>
        readonly HashSet<Spring> usedSprings = new HashSet<Spring>();

        public ReactiveProperty<HarvestRequest> CurrentHarvestRequest { get; } = new ReactiveProperty<HarvestRequest>();

        public Subject<Extractor> OnHighlightRequested { get; } = new Subject<Extractor>();
        public Subject<Extractor> OnUnhiglightRequested { get; } = new Subject<Extractor>();
        public Dictionary<Vector2Int, Spring> Springs { get; } = new Dictionary<Vector2Int, Spring>();
        public Dictionary<string, List<Spring>> AvailableSprings { get; } = new Dictionary<string, List<Spring>>();

        // while an extractor is being placed the free springs leave the grid, so that it can stand on one
        protected override UniTask OnLoading()
        {
            OnHighlightRequested.Subscribe(_ => RemoveSpringsFromGrid()).AddTo(destroyDisposables);
            OnUnhiglightRequested.Subscribe(_ => ReturnSpringsOnGrid()).AddTo(destroyDisposables);
            return base.OnLoading();
        }

        public void Register(Spring spring)
        {
            // One spring per field. A second Register on an occupied field throws from
            // Dictionary.Add before the spring reaches the other lists or the grid.
            Springs.Add(spring.Field, spring);
            AvailableSprings.AddToList(spring.Water, spring);
            MapService.PlaceOnGrid(spring);
        }

        public void Unregister(Spring spring)
        {
            // Takes the spring out of every index, off the grid and out of the saved world
            // springs, which are keyed by field.
            Springs.Remove(spring.Field);
            AvailableSprings[spring.Water].Remove(spring);
            usedSprings.Remove(spring);
            MapService.RemoveFromGrid(spring);
            StateService.World.springs.Remove(spring.Field);
        }

        public bool HasSpring(Vector2Int field) => Springs.ContainsKey(field);

        public Spring GetSpring(Vector2Int field) => Springs[field];

        // a spring no extractor stands on
        public bool IsSpringField(Vector2Int field) => HasSpring(field) && !usedSprings.Contains(GetSpring(field));

        /// <summary>
        /// Lookup by id is a linear scan of all springs. GetSpring(id) throws when none matches, as
        /// GetSpring(field) does for an unknown field, so check HasSpring first.
        /// </summary>
        public bool HasSpring(int id) => Springs.Values.Any(s => s.Id == id);

        public Spring GetSpring(int id) => Springs.Values.First(s => s.Id == id);

        public void ExtractorPlaced(Extractor extractor)
        {
            foreach (var spring in GetSpringsUnder(extractor))
            {
                usedSprings.Add(spring);
                AvailableSprings[spring.Water].Remove(spring);
            }
        }

        public void ExtractorRemoved(Extractor extractor)
        {
            foreach (var spring in GetSpringsUnder(extractor))
            {
                usedSprings.Remove(spring);
                // Meant to run once per removed extractor: the list takes no check, so a second
                // call would list each spring twice. The springs go back on the grid because the
                // extractor stood on them.
                AvailableSprings[spring.Water].Add(spring);
                MapService.PlaceOnGrid(spring);
            }
        }

        public void RemoveSpringsFromGrid()
        {
            foreach (var spring in GetFreeSprings())
            {
                MapService.RemoveFromGrid(spring);
            }
        }

        // back where nothing was placed on them
        public void ReturnSpringsOnGrid()
        {
            foreach (var spring in GetFreeSprings().Where(s => MapService.GetObjectOn(s.Field) == null))
            {
                MapService.PlaceOnGrid(spring);
            }
        }

        // a free spring of the extractor's water under it
        public bool CanExtract(Extractor extractor) =>
            GetSpringsUnder(extractor).Any(s => !usedSprings.Contains(s) && s.Water == extractor.GetWaterType().Name);

        IEnumerable<Spring> GetFreeSprings() => Springs.Values.Where(s => !usedSprings.Contains(s));

        /// <summary>
        /// Half-open footprint: an extractor at (4, 6) with size (2, 2) covers x 4–5 and y 6–7.
        /// </summary>
        IEnumerable<Spring> GetSpringsUnder(Extractor extractor) => Springs.Values.Where(s =>
            s.Field.x >= extractor.Field.x && s.Field.x < extractor.Field.x + extractor.Size.x &&
            s.Field.y >= extractor.Field.y && s.Field.y < extractor.Field.y + extractor.Size.y);
    }
}
