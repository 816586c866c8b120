// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): the game's 4 files that import it use none of its
// components, so only the namespace is here, with one of its components (nothing is drawn or reordered).
namespace UnityEngine.UI.Extensions
{
    public class ReorderableList : MonoBehaviour { }
}
