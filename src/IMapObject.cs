/*
 * The contract for an object standing on the map grid: where it is and how large, how it is
 * rotated and what it blocks, and how it reacts to being picked or highlighted.
 */
using Rendania.View;
using UnityEngine;

public interface IMapObject
{
    Vector2Int Field { get; }
    Vector2Int Size { get; }
    Vector3 Position { get; }
    Vector3 Center { get; }
    int Rotation { get; }
    bool IsRotated { get; }
    bool IsTraversable { get; }
    bool BlocksSmallObjects { get; }
    bool Destroyed { get; }

    void Pick();
    void Unpick();
    bool CanBePicked();
    bool CanBePlacedOn(Field field);
    void Highlight();
    void UnHighlight();
    bool BlocksField(int x, int y, int rotation);
    Vector2Int TransformField(int x, int y, int rotation);
}
