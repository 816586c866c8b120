using UnityEngine;

namespace Rendania.MapObjects
{
    // A spring on a field; an extractor built over it draws its water.
    public class Spring : GameMB
    {
        public Vector2Int Field => Position.ToGrid();
    }
}
