using Rendania.Model;
using UnityEngine;

namespace Rendania.MapObjects
{
    // Ore lying on a field; mines built over it produce the goods of their recipes for this ore.
    public class Ore : GameMB
    {
        /// <summary>
        /// Only the model and the field are kept; the state itself is not stored.
        /// </summary>
        [SerializeField] private OreModel model;

        public OreModel Model => model;
        public Vector2Int Field => Position.ToGrid();

        /// <summary>
        /// The field comes from the state and is read back from the position.
        /// </summary>
        public void SetUp(OreModel model, OreState state)
        {
            this.model = model;
            transform.position = state.field.ToWorld();
        }
    }
}
