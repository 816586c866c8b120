/*
 * Exposes a settable two-dimensional integer Field and a read-only string Label.
 */
using UnityEngine;

namespace Rendania.Controller.Generator
{
    public interface IObjectSocket
    {
        Vector2Int Field { get; set; }
        string Label { get; }
    }
}
