/*
 * Recomputes border markers for every field in the map it was given. Each field is reset first,
 * and then each taken field shows a border in every cubic direction that has no friendly
 * neighbour. The dictionary is held by reference, so each RecalculateBorders call sees the map's
 * current contents.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.WorldMap
{
    public class BordersCalculator
    {
        readonly Dictionary<Vector3Int, WorldField> fieldsMap;

        public BordersCalculator(Dictionary<Vector3Int, WorldField> fieldsMap)
        {
            this.fieldsMap = fieldsMap;
        }

        public void RecalculateBorders()
        {
            SwitchBorders();
        }

        void SwitchBorders()
        {
            foreach (WorldField field in fieldsMap.Values)
            {
                field.ResetBorders();

                if (IsTaken(field))
                {
                    foreach (Vector3Int dir in WorldMap.CubicDirections)
                        CheckDirection(field, dir);
                }
            }
        }

        void CheckDirection(WorldField field, Vector3Int dir)
        {
            if (!HasFriendlyFieldInDir(field, dir))
                field.ShowBorderInDirection(dir);
        }

        /// <summary>
        /// A capital neighbour is always friendly, and an untaken one never is. A capital field
        /// treats any taken neighbour as friendly. Otherwise the two factions must match.
        /// </summary>
        bool IsFriendly(WorldField field, WorldField neighbour)
        {
            if (neighbour.IsCapitalField()) return true;
            if (IsTaken(neighbour) == false) return false;
            if (field.IsCapitalField()) return true;
            return neighbour.State.faction == field.State.faction;
        }

        bool HasFriendlyFieldInDir(WorldField field, Vector3Int dir)
        {
            // When no adjacent field lies in that direction, for example at the map edge, Find
            // returns null and a border is shown.
            return field.AdjacentFields.Find(neighbour =>
                   neighbour.CubicPos == field.CubicPos + dir &&
                   IsFriendly(field, neighbour)) != null;
        }

        bool IsTaken(WorldField field)
        {
            return field.State.taken;
        }
    }
}
