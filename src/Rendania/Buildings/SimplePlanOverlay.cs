/*
 * Plan overlay that marks every map field of the configured FieldType whose construction grid is
 * empty, and unmarks the rest. HideLastFrameTile returns a field that still qualifies to that
 * initial mark instead of clearing it.
 */
using Rendania.Model;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using UnityEngine;

namespace Rendania.Buildings
{
    public class SimplePlanOverlay : BuildingPlanOverlay
    {
        /// <summary>
        /// The field type to mark.
        /// </summary>
        [SerializeField]
        private FieldType highlight = FieldType.None;
        [SerializeField]
        private Color initialColor = new Color(1f, 0.75f, 0f, 1f);

        public void Show(Building building)
        {
            SetUp(building);
            HighlightInitialFields();
        }

        private void HighlightInitialFields()
        {
            foreach (Field field in GameMB.MapService.Fields.objects)
            {
                if (HighlightedType(field))
                {
                    field.Mark(initialColor);
                }
                else
                {
                    field.UnMark();
                }
            }
        }

        protected override void HideLastFrameTile(int x, int y)
        {
            if (!HighlightedType(x, y))
            {
                GetField(x, y).UnMark();
                return;
            }

            RestoreInitialHighlight(x, y);
        }

        private void RestoreInitialHighlight(int x, int y)
        {
            GetField(x, y).Mark(initialColor);
        }

        private bool HighlightedType(int x, int y) => HighlightedType(GetField(x, y));

        /// <summary>
        /// FieldType.None turns highlighting off, so every field is unmarked; otherwise both a type
        /// match and an empty grid cell are required.
        /// </summary>
        private bool HighlightedType(Field field)
        {
            if (highlight == FieldType.None)
            {
                return false;
            }

            return field.Type == highlight && GameMB.ConstructionService.IsGridEmpty(field.X, field.Y);
        }
    }
}
