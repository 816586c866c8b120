/*
 * Serializable record of one map field: its grid position and its field type.
 */
using System;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class FieldState
    {
        public Vector2Int position;
        public FieldType type;
    }
}
