/*
 * Spawns a visual object for each field modifier under that field's transform and keeps every
 * object in a list so they can be destroyed later. Once the map is ready, it spawns them once and
 * then subscribes. A cycle ending clears them and its end spawns them again. A bonus-vision change
 * rebuilds them, so that fields switch between the real and the hidden prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Rendania.WorldMap.Controllers
{
public class WorldFieldsModifiersController : WorldMB
{
    private readonly List<GameObject> modifiers = new List<GameObject>();
    [SerializeField]
    private GameObject hiddenModifierPrefab;


    private void Start() { CallWhenMapReady(SetUp); }

    private void PrepareForEvents()
    {
        WorldBlackboardService.CycleEndingStarted.Subscribe(_ => ClearModifiers()).AddTo(this);
        WorldBlackboardService.CycleEndingEnded.Subscribe(_ => SpawnModifiers()).AddTo(this);
        
        MB.MetaPerksService.OnBonusVisionChanged.Subscribe(_ => RebuildModifiers()).AddTo(this);
    }

    private void SetUp()
    {
        SpawnModifiers();
        // The subscriptions are made only after the first spawn, once the map is ready.
        PrepareForEvents();
    }

    private void SpawnModifiers()
    {
        foreach (var state in MB.WorldStateService.Fields.Values)
        {
            if (state.modifier.IsNotNone())
                SpawnModifier(state, WorldMapService.GetField(state.field));
        }
    }

    private void SpawnModifier(WorldFieldState state, WorldField field)
    {
        modifiers.Add(Instantiate(GetPrefab(state), field.transform));
        field.SetUpModifier();
    }

    private GameObject GetPrefab(WorldFieldState state) =>
        WorldMapService.IsRevealed(state.field, 1)
            ? MB.Settings.GetModifier(state.modifier).prefab
            : hiddenModifierPrefab;


    private void ClearModifiers()
    {
        foreach (var modifier in modifiers)
            modifier.Destroy();

        // The list is emptied after the objects are destroyed, so later spawns do not pile up
        // references to destroyed objects.
        modifiers.Clear();
    }

    private void RebuildModifiers()
    {
        ClearModifiers();
        SpawnModifiers();
    }
}
}
