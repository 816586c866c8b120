/*
 * Saved conditions state, holding one world map field as integer coordinates.
 */
using UnityEngine;

namespace Rendania.Model.State
{
    public class ConditionsState
    {
        public Vector3Int worldMapField;
    }
}
