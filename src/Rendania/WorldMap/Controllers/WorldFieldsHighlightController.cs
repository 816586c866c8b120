/*
 * Highlights the field under the pointer and its neighbours when the player can pick that field.
 * Each pointer move first unhighlights the group around the last highlighted field, then shows the
 * new group if the field is playable.
 */
using System;
using UnityEngine;
using UniRx;

namespace Rendania.WorldMap.Controllers
{
public class WorldFieldsHighlightController : WorldMB
{
    private Vector3Int lastField;


    private void Start() { WorldBlackboardService.OnPointerMovedOnField.Subscribe(UpdateHighlight).AddTo(this); }

    private void UpdateHighlight(Vector3Int field)
    {
        HideLastHighlight();

        if (IsPlayableField(field))
            ShowHighlight(field);
    }

    private void HideLastHighlight()
    {
        foreach (var kvp in WorldMapService.FieldsMap)
            if (lastField.CubicDistanceTo(kvp.Key) <= 1)
                kvp.Value.Unhighlight();
    }

    private void ShowHighlight(Vector3Int field)
    {
        lastField = field;
        
        foreach (var kvp in WorldMapService.FieldsMap)
            if (field.CubicDistanceTo(kvp.Key) <= 1)
                kvp.Value.Highlight(kvp.Key != field);
    }

    private bool IsPlayableField(Vector3Int field) => WorldMapService.CanBePicked(field, null);
}
}
