using Rendania.Model;
using UnityEngine;

namespace Rendania.MapObjects
{
    // A resource standing on a field (a tree, a bush...) that one forager of a camp at a time can take.
    // In the harvest mode a click marks it for cutting, or clears the mark, as the harvest panel's pick says.
    public class NaturalResource : MapObject
    {
        [SerializeField] private NaturalResourceModel model;

        public NaturalResourceState state;
        /// <summary>
        /// Id of the forager holding it; 0 means free, so forager ids must be above 0.
        /// </summary>
        private int gatherer;

        public NaturalResourceModel Model => model;
        public bool IsMarked => state.marked;
        public bool IsTaken => gatherer > 0;

        public void SetUp(NaturalResourceModel model, NaturalResourceState state)
        {
            this.model = model;
            this.state = state;
            SetField(state.field);
        }

        public void SwitchMark(bool marked) => state.marked = marked;

        /// <summary>
        /// Overwrites any current holder without a check.
        /// </summary>
        public void Take(int forager) => gatherer = forager;

        public void Release() => gatherer = 0;

        /// <summary>
        /// Unregistered first, so the service no longer lists a destroyed resource.
        /// </summary>
        public void Harvest()
        {
            ResourcesService.UnregisterResource(this);
            Destroy();
        }

        public override bool CanBePicked() => ModeService.HarvestMode.Value;

        public override void Pick()
        {
            var request = ResourcesService.CurrentHarvestRequest.Value;
            // Ignored without a request or outside the harvest mode; a request with a model only
            // applies to resources of that model, one without a model to all.
            if (request == null || !ModeService.HarvestMode.Value || request.model != null && request.model != model)
            {
                return;
            }

            // A cancel request clears the mark, any other sets it.
            SwitchMark(!request.isCancel);
        }

        public override void Highlight() => GameBlackboardService.OnResourceHighlightRequested.OnNext(this);

        public override void UnHighlight() => GameBlackboardService.OnResourceHighlightReleased.OnNext(this);
    }
}
