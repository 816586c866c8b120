using UnityEngine;

namespace Rendania.Model
{
    // A model of something that takes fields of the map grid when placed.
    public interface IMapObjectModel
    {
        /// <summary>
        /// Rotation changes the footprint, so size and fields are always asked for a given
        /// rotation.
        /// </summary>
        Vector2Int GetSize(int rotation);
        bool BlocksField(int x, int y, int rotation);
        Vector2Int TransformField(int x, int y, int rotation);
        bool CanBePlacedOn(FieldType type);
    }
}
