// Stand-in for Unity's UnityEngine.AI (no navigation mesh is built; the game's files only import the namespace).
namespace UnityEngine.AI
{
    public sealed class NavMeshObstacle : Behaviour { }
}
