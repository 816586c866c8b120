using Rendania.Model;
using UnityEngine;

namespace Rendania.MapObjects
{
    // A resource standing on a field (a tree, a bush...) that one forager of a camp at a time can take.
    public class NaturalResource : GameMB
    {
        [SerializeField] private NaturalResourceModel model;

        private int gatherer;
        private bool isMarked;

        public NaturalResourceModel Model => model;
        public Vector2Int Field => Position.ToGrid();
        public bool IsMarked => isMarked;
        public bool IsTaken => gatherer > 0;

        public void SwitchMark(bool marked) => isMarked = marked;

        public void Take(int forager) => gatherer = forager;

        public void Release() => gatherer = 0;

        public void Harvest()
        {
            ResourcesService.UnregisterResource(this);
            Destroy();
        }
    }
}
