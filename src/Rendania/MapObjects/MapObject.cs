/*
 * Gives map objects a fixed footprint on the grid: Field is the position turned to grid cells, and
 * Size is one field unless a subclass overrides it. Rotation is always zero, so TransformField
 * returns offsets unchanged, and BlocksField and CanBePlacedOn are always true. Picking and
 * highlighting do nothing unless a subclass overrides them.
 */
using Rendania.View;
using UnityEngine;

namespace Rendania.MapObjects
{
    // An object of the map that stands on the grid (a tree, a deposit, a spring): it fills its fields until removed.
    public abstract class MapObject : GameMB, IMapObject
    {
        public Vector2Int Field => Position.ToGrid();
        public virtual Vector2Int Size => Vector2Int.one;
        /// <summary>
        /// Center is the middle of the footprint; for Size (2,3) it lies 1 unit past Position on x
        /// and 1.5 on z.
        /// </summary>
        public Vector3 Center => Position + new Vector3(Size.x / 2f, 0f, Size.y / 2f);
        public int Rotation => 0;
        public bool IsRotated => false;
        public bool IsTraversable => false;
        public bool BlocksSmallObjects => true;

        public void SetField(Vector2Int field) => transform.position = field.ToWorld();

        public virtual void Pick()
        {
        }

        public virtual void Unpick()
        {
        }

        public virtual bool CanBePicked() => false;

        public bool CanBePlacedOn(Field field) => true;

        public virtual void Highlight()
        {
        }

        public virtual void UnHighlight()
        {
        }

        public bool BlocksField(int x, int y, int rotation) => true;

        public Vector2Int TransformField(int x, int y, int rotation) => new Vector2Int(x, y);
    }
}
