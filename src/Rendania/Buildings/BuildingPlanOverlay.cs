/*
 * While a building is set, each frame unmarks the fields marked in the frame before and marks each
 * in-bounds field of the building's rectangle in the can or can't be placed color. lastFrameTiles
 * remembers the marked fields so that only those are unmarked next frame. Hide stops the updates
 * and unmarks every field of the map.
 */
using System.Collections.Generic;
using Rendania.View;
using UnityEngine;

namespace Rendania.Buildings
{
    // Colors the fields under a building that is being placed: green where it can stand, red where it can't.
    public abstract class BuildingPlanOverlay : GameMB
    {
        [SerializeField]
        private Color canBePlacedColor = new Color(0.3f, 1f, 0.3f, 1f);
        [SerializeField]
        private Color cantBePlacedColor = new Color(1f, 0.3f, 0.3f, 1f);

        private readonly List<Vector2Int> lastFrameTiles = new List<Vector2Int>();
        private Building building;

        protected void SetUp(Building building)
        {
            this.building = building;
        }

        private void Update()
        {
            if (building == null)
            {
                return;
            }

            // Unmarking before marking keeps the fields the building has just left from staying
            // colored.
            HideLastFrame();
            ShowCurrentFrame();
        }

        private void ShowCurrentFrame()
        {
            var color = building.CanBePlaced() ? canBePlacedColor : cantBePlacedColor;

            // The rectangle runs from Field over Size; e.g. Field (4,7) with Size (2,3) covers x 4
            // to 5 and y 7 to 9.
            for (int x = building.Field.x; x < building.Field.x + building.Size.x; x++)
            {
                for (int y = building.Field.y; y < building.Field.y + building.Size.y; y++)
                {
                    // Fields off the map are skipped, so a building partly outside it marks only
                    // the part inside.
                    if (!GameMB.MapService.InBounds(x, y))
                    {
                        continue;
                    }

                    GetField(x, y).Mark(color);
                    lastFrameTiles.Add(new Vector2Int(x, y));
                }
            }
        }

        private void HideLastFrame()
        {
            foreach (var tile in lastFrameTiles)
            {
                HideLastFrameTile(tile.x, tile.y);
            }

            lastFrameTiles.Clear();
        }

        protected virtual void HideLastFrameTile(int x, int y)
        {
            GetField(x, y).UnMark();
        }

        protected Field GetField(int x, int y) => GameMB.MapService.GetField(x, y);

        public void Hide()
        {
            building = null;
            lastFrameTiles.Clear();

            foreach (Field field in GameMB.MapService.Fields.objects)
            {
                field.UnMark();
            }

            OnHide();
        }

        protected virtual void OnHide() { }
    }
}
