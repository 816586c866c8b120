// Stand-in for the UnityExtensions library: the game's one file that imports it uses none of its members, so only
// the namespace is here.
namespace UnityExtensions
{
    public static class RuntimeUtilities { }
}
