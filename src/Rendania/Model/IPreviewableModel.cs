/*
 * Models exposing a Sprite icon for previews.
 */
using UnityEngine;

namespace Rendania.Model
{
    public interface IPreviewableModel
    {
        Sprite Icon { get; }
    }
}
