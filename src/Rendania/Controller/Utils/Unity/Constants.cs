using UnityEngine;

namespace Rendania.Controller.Utils.Unity
{
    /// <summary>
    /// -1 lies below every map index, so it never matches a real field.
    /// </summary>
    public static class Constants
    {
        /// No field: a range that is not set yet.
        public static readonly Vector2Int Vector2IntNone = new Vector2Int(-1, -1);
    }
}
