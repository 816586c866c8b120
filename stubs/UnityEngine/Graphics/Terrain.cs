// Stand-in for Unity's Terrain (nothing is drawn: a terrain is a component to hold on to).
namespace UnityEngine
{
    public sealed class Terrain : Behaviour { }
}
