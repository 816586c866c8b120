/*
 * Shows a single map tile: it holds its serialized FieldState, acts as an unrotated one-by-one
 * IMapObject that can never be picked, and drives a highlight sprite whose status records how it
 * was last marked. SetUp must run first, since it captures the highlight's initial color, places
 * the tile in the world and registers None and Water tiles as blocked on the map. Hovering shows
 * an ore tooltip or a grass tooltip unless the tile is a glade.
 */
using Rendania.MapObjects.Tooltips;
using Rendania.Model;
using Rendania.Model.Configs;
using UnityEngine;

namespace Rendania.View
{
    public class Field : GameMB, IMapObject
    {
        [SerializeField]
        SpriteRenderer highlight;

        [SerializeField]
        FieldState state;

        /// <summary>
        /// Captured in SetUp; UnMark restores it and the color-less Mark overloads use it.
        /// </summary>
        Color initialColor;
        /// <summary>
        /// Records the last marking so that repeating the same call returns early instead of
        /// setting the sprite again.
        /// </summary>
        FieldStatus status;

        // IMapObject
        public int Rotation => 0;
        public int X => state.position.x;
        public int Y => state.position.y;
        public FieldType Type => state.type;
        Vector2Int IMapObject.Field => Pos;
        public bool IsRotated => false;
        public bool BlocksSmallObjects => false;
        public bool IsTraversable => state.type != FieldType.Water;
        public Vector2Int Size => Vector2Int.one;
        public Vector2Int Pos => state.position;
        /// <summary>
        /// Adds half the size to Position, so a one-by-one tile's center lies at Position plus
        /// (0.5, 0, 0.5).
        /// </summary>
        public Vector3 Center => Position + new Vector3(Size.x / 2f, 0, Size.y / 2f);

        enum FieldStatus
        {
            None,
            Marked,
            Colored,
            Overlaid
        }

        public void SetUp(FieldState state)
        {
            this.state = state;
            initialColor = highlight.color;

            transform.localPosition = state.position.ToWorld();

            // Both None and Water tiles are registered as blocked in the map service.
            if (Type == FieldType.None || Type == FieldType.Water)
                GameMB.MapService.SetTraversable(X, Y, false);
        }

        public void Pick()
        {
        }

        public void Unpick()
        {
        }

        public bool CanBePicked() => false;

        public bool CanBePlacedOn(Field field) => true;

        /// <summary>
        /// A call to Mark() with no arguments binds to this overload, because it needs no optional
        /// defaults; it shows the initial color and sets the Marked status.
        /// </summary>
        public void Mark()
        {
            if (status == FieldStatus.Marked)
                return;

            status = FieldStatus.Marked;
            highlight.color = initialColor;
            highlight.SetActive(true);
        }

        public void UnMark()
        {
            // Also resets the color and material, so the next Mark starts from the default sprite.
            if (status == FieldStatus.None)
                return;

            status = FieldStatus.None;
            highlight.SetActive(false);
            highlight.color = initialColor;
            highlight.sharedMaterial = MB.Prefabs.SpriteDefaultMaterial;
        }

        public void Mark(bool overlay = false)
        {
            Mark(initialColor, overlay);
        }

        public void Mark(Color color, bool overlay = false)
        {
            // Returns early only when the status, the overlay mode and the color all match; a
            // Colored red tile marked red with overlay switches to the overlay material.
            if (status == FieldStatus.Colored && !overlay && highlight.color == color)
                return;

            if (status == FieldStatus.Overlaid && overlay && highlight.color == color)
                return;

            status = overlay ? FieldStatus.Overlaid : FieldStatus.Colored;
            highlight.color = color;
            highlight.sharedMaterial = overlay
                ? MB.Prefabs.SpriteOverlayMaterial
                : MB.Prefabs.SpriteDefaultMaterial;
            highlight.SetActive(true);
        }

        void IMapObject.Highlight()
        {
            // Glade tiles show no tooltip at all.
            if (IsUnderFog())
                return;

            // Showing needs available ore, while hiding checks for any ore, so a tooltip opened
            // for ore that has since become unavailable still gets hidden.
            if (HasOre(includeHidden: false))
            {
                MB.TooltipsService
                    .Get<OreTooltip>()
                    ?.Show(this, GameMB.OreService.GetOre(Pos));
            }
            else if (Type == FieldType.Grass)
            {
                MB.TooltipsService
                    .Get<FieldTooltip>()
                    ?.Show(this, MB.Settings.tooltipsConfig.grassConfig);
            }
        }

        void IMapObject.UnHighlight()
        {
            if (HasOre(includeHidden: true))
            {
                MB.TooltipsService
                    .Get<OreTooltip>()
                    ?.Hide(this);
            }
            else if (Type == FieldType.Grass)
            {
                MB.TooltipsService
                    .Get<FieldTooltip>()
                    ?.Hide(this);
            }
        }

        bool HasOre(bool includeHidden)
        {
            if (includeHidden)
                return GameMB.OreService.HasOre(Pos);

            return GameMB.OreService.HasAvailableOre(Pos);
        }

        bool IsUnderFog()
        {
            return GameMB.GladesService.IsGlade(Pos);
        }

        public void AddGrass()
        {
            // Changes only the stored type; the traversability registered in SetUp is left as it
            // was.
            state.type = FieldType.Grass;
        }

        bool IMapObject.BlocksField(int x, int y, int rotation)
        {
            // Every queried cell counts as blocked, and TransformField ignores the rotation.
            return true;
        }

        Vector2Int IMapObject.TransformField(int x, int y, int rotation)
        {
            return new Vector2Int(x, y);
        }
    }
}
