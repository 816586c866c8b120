/*
 * Draws a path preview from the nearest suitable town to the hex under the pointer, for the
 * faction set through SetToFaction or SetToNull. Each time the pointer moves it checks whether the
 * field can be picked, finds the closest matching city that has the field in range, asks the
 * pathfinding service for a route, and places start, end and middle markers turned along it. Any
 * failure hides all markers.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.WorldMap.Controllers.Generator;
using Rendania.WorldMap.Model;
using UniRx;
using UnityEngine;

namespace Rendania.WorldMap.Controllers
{
  public class WorldPathController : WorldMB
  {
    [Header("Manual Refs")] [SerializeField]
    Transform start;

    [SerializeField] Transform end;
    [SerializeField] List<Transform> middle;

    /// <summary>
    /// Passed unchanged to every picking, matching and pathfinding query; null is a valid value set
    /// by SetToNull.
    /// </summary>
    string faction;

    public void SetToNull() => faction = null;
    public void SetToFaction(FactionModel model) => faction = model.Name;

    void Start() => PrepareForEvents();

    void PrepareForEvents() =>
      WorldBlackboardService.OnPointerMovedOnField.Subscribe(OnPointerMovedOnField)
        .AddTo(this);

    void OnPointerMovedOnField(Vector3Int cubicPos)
    {
      if (!WorldMapService.CanBePicked(cubicPos, faction))
      {
        Hide();
        return;
      }

      ShowField(WorldMapService.GetField(cubicPos));
    }

    void Hide()
    {
      start.SetActive(false);
      end.SetActive(false);
      this.HideRest(middle);
    }

    void ShowField(WorldField targetField)
    {
      if (GetNearestTown(targetField) == null)
      {
        Hide();
        return;
      }

      // The code reads path[1] and path[Count - 2], so a returned path is expected to hold at
      // least two fields.
      var path = WorldPathfindingService.GetPath(GetNearestTown(targetField), targetField, faction);
      if (path == null)
      {
        Hide();
        return;
      }

      // The start marker turns from its own new position toward the second field. The end marker
      // turns along the last step.
      SetUp(path.First(), start, start, path[1].transform);
      SetUp(path.Last(), end, path[path.Count - 2].transform, path[path.Count - 1].transform);
      var counter = 1;
      // Only interior fields get middle markers, and capital fields are skipped. The counter
      // advances only for fields that get a marker, so markers stay packed from index 1.
      for (int i = 1; i < path.Count - 1; i++)
      {
        if (path[i].IsCapitalField())
        {
          continue;
        }

        SetUp(path[i], this.GetOrCreate(middle, counter++), path[i].transform, path[i + 1].transform);
      }

      // Hides pooled middle markers from counter onward that this path did not use.
      this.HideRest(middle, counter);
    }

    void SetUp(WorldField field, Transform marker, Transform rotateFrom, Transform rotateTowards)
    {
      marker.localPosition = field.CubicPos.CubicToWorld();
      RectUtils.LookAt2D(marker, rotateFrom.position, rotateTowards.position);
      marker.SetActive(true);
    }

    WorldField GetNearestTown(WorldField targetField)
    {
      // Cities are filtered by faction and sorted by cubic distance to the target. The first one
      // that passes the range check is taken, even if a nearer city exists that is out of range.
      var city = WorldStateService.WorldState.cities.Values
        .Where(c => WorldMapService.IsFactionMatching(faction, WorldMapService.GetField(c.field)))
        .OrderBy(c => c.field.CubicDistanceTo(targetField.CubicPos))
        .FirstOrDefault(c => IsCityInRange(targetField, c));
      return city == null ? null : WorldMapService.GetField(city.field);
    }

    bool IsCityInRange(WorldField targetField, WorldCityState city) =>
      WorldPathfindingService.InRange(
          targetField,
          WorldMapService.GetField(city.field),
          faction,
          WorldMapService.GetDistanceToStartTown(city.field)
        );
  }
}
