using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.MapObjects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.Host
{
    /// Unity's input over the settlement's map: the pointer leaves the UI and stands over a field of the map (the
    /// game casts its ray from the main camera through it), and the mouse clicks there. The screen names the field
    /// under the pointer and what stands on the map that can be picked.
    static class GameMap
    {
        const int MaxListed = 20;

        public static bool IsOpen => GameController.Instance != null && MB.IsGameActive;

        /// "x,y": a field of the settlement's map.
        public static bool TryParse(string text, out Vector2Int field)
        {
            field = default;
            var parts = text.Split(',');
            if (!IsOpen || parts.Length != 2 || !int.TryParse(parts[0], out var x) || !int.TryParse(parts[1], out var y))
                return false;
            field = new Vector2Int(x, y);
            return MB.MapService.InBounds(field);
        }

        public static void Point(Vector2Int field)
        {
            UIInput.Leave();
            var center = field.ToWorld() + new Vector3(0.5f, 0f, 0.5f);
            Input.mousePosition = GameController.Instance.MainCamera.WorldToScreenPoint(center);
        }

        public static void Click(Vector2Int field, KeyCode button = KeyCode.Mouse0)
        {
            Point(field);
            Input.TapKey(button);
        }

        public static IEnumerable<string> Lines()
        {
            if (!IsOpen)
                yield break;
            var pointer = MB.GameInputService.PointerPosition.Value.ToGrid();
            var over = MB.GameInputService.MouseoverObject.Value;
            yield return $"-- map: pointer at {pointer.x},{pointer.y}" + (over == null ? "" : " over " + NameOf(over));
            var picked = MB.GameInputService.PickedObject.Value;
            if (picked != null)
                yield return "-- picked: " + NameOf(picked);
            var pickable = MB.MapService.Fields.objects.Select(f => MB.MapService.GetObjectOn(f.Pos)).Where(o => o != null && o.CanBePicked()).Distinct();
            foreach (var group in pickable.GroupBy(o => o.GetType().Name))
                yield return $"-- pickable {group.Key}: " + (group.Count() > MaxListed
                    ? $"{group.Count()} on the map, {group.Count(IsMarked)} marked"
                    : string.Join(", ", group.Select(NameOf)));
        }

        static string NameOf(IMapObject mapObject)
            => (mapObject is Building building ? building.BuildingModel.Name : mapObject.GetType().Name)
               + $" {mapObject.Field.x},{mapObject.Field.y}" + (IsMarked(mapObject) ? " (marked)" : "");

        /// A natural resource marked for harvest.
        static bool IsMarked(IMapObject mapObject) => mapObject is NaturalResource { IsMarked: true };
    }
}
