// Stand-in for DuloGames UI (DuloGames.UI): the game's one file that imports it uses none of its components, so only
// the namespace is here, with one of its components (nothing is drawn).
using UnityEngine;

namespace DuloGames.UI
{
    public class UIHighlightTransition : MonoBehaviour { }
}
