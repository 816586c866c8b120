/*
 * Keeps one pooled goods pile per good name on a construction site. Piles sit on a grid inside the
 * footprint that leaves out the last column and the first row. Dispose releases them back to the
 * item pool.
 */
using Rendania.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Buildings
{
    public class ConstructionGoodsPiles : Serviceable
    {
        private Dictionary<string, GoodsPile> piles = new Dictionary<string, GoodsPile>();

        public void ShowGood(string goodName, int amount, Vector2Int buildingPos, Vector2Int buildingSize)
        {
            // Capacity is (width-1)*(height-1); a footprint one field wide or deep has none, which
            // also keeps the modulo below from dividing by zero.
            if (IsFull(buildingSize))
            {
                return;
            }

            if (!piles.ContainsKey(goodName))
            {
                // The pile is added before it is positioned, so Count-1 in CalculatePositionFor is
                // the new pile's own slot.
                piles.Add(goodName, ItemsPoolService.GetPile(goodName, null));
                piles[goodName].transform.position = CalculatePositionFor(buildingPos, buildingSize).ToWorld();
            }

            piles[goodName].Show(amount);
        }

        public void UpdatePosition(Vector2Int buildingPos, Vector2Int buildingSize)
        {
            int index = 0;
            foreach (var pile in piles.Values)
            {
                pile.transform.position = CalculatePositionFor(buildingPos, buildingSize, index++).ToWorld();
            }
        }

        /// <summary>
        /// Slots fill left to right from the top row downward. For size 3x3, slots 0, 1 and 2 land
        /// at offsets (0,2), (1,2) and (0,1), with room for four piles.
        /// </summary>
        private Vector2Int CalculatePositionFor(Vector2Int buildingPos, Vector2Int buildingSize)
        {
            var offsetX = buildingSize.x - 1;
            var offsetY = buildingSize.y - 1;
            return buildingPos
                + new Vector2Int((piles.Count - 1) % offsetX, offsetY - (piles.Count - 1) / offsetX);
        }

        private Vector2Int CalculatePositionFor(Vector2Int buildingPos, Vector2Int buildingSize, int index)
        {
            var offsetX = buildingSize.x - 1;
            var offsetY = buildingSize.y - 1;
            return buildingPos
                + new Vector2Int(index % offsetX, offsetY - index / offsetX);
        }

        private bool IsFull(Vector2Int buildingSize) => piles.Count >= (buildingSize.x - 1) * (buildingSize.y - 1);

        public void Dispose()
        {
            foreach (var kvp in piles)
            {
                ItemsPoolService.ReleasePile(kvp.Key, kvp.Value);
            }
            piles.Clear();
        }

        public void Show()
        {
            foreach (var pile in piles.Values)
            {
                pile.SetActive(true);
            }
        }

        public void Hide()
        {
            foreach (var pile in piles.Values)
            {
                pile.SetActive(false);
            }
        }
    }
}
