/*
 * Draws the fog mask for the world map. One sprite is spawned per revealed field at its hex
 * position. An orthographic camera then renders all of them once into a lazily created render
 * texture. RebuildMaskTexture must run for the texture to hold anything; GetMaskTexture only
 * guarantees that the texture exists.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Rendania.WorldMap.Fog
{
  public class WorldMapMasksGenerator : WorldMB
  {
    [Header("Settings")]
    [SerializeField]
    private float fieldSize = 1.24f;
    [SerializeField]
    private int textureSize = 1024;

    [Header("Refs")]
    [SerializeField]
    private SpriteRenderer maskPrefab;
    [SerializeField]
    private Transform masksParent;
    [SerializeField]
    private Camera cam;

    /// <summary>
    /// Tracks spawned masks so that the next rebuild can destroy them.
    /// </summary>
    private List<GameObject> masks = new List<GameObject>();
    private RenderTexture renderTexture;

    // ===== Properties

    private Dictionary<Vector3Int, WorldField> Fields => WorldMB.WorldMapService.FieldsMap;

    // ===== Texture

    public RenderTexture GetMaskTexture()
    {
      EnsureTexture();
      return renderTexture;
    }

    private void EnsureTexture()
    {
      // The texture is created once and reused by every rebuild.
      if (renderTexture != null)
        return;

      renderTexture = new RenderTexture(textureSize, textureSize, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear)
      {
        enableRandomWrite = true,
      };
      renderTexture.Create();
    }

    public async UniTask RebuildMaskTexture(int size)
    {
      SetUpCamera(size);
      EnsureTexture();
      ClearOldMasks();
      SpawnFieldsMasks();
      await RenderMask();
    }

    private void SetUpCamera(int size)
    {
      // The orthographic size is half of the visible height. For size 5 it is 5 × 0.53693575 × 2 ≈
      // 5.37, so the view grows with the map radius.
      cam.orthographicSize = size * WorldMapUtils.HexInnerSize * 2;
    }

    private void ClearOldMasks()
    {
      foreach (GameObject mask in masks)
        Destroy(mask.gameObject);

      masks.Clear();
    }

    private void SpawnFieldsMasks()
    {
      foreach (Vector3Int field in Fields.Keys)
      {
        // Unrevealed fields get no mask sprite.
        if (WorldMB.WorldMapService.IsRevealed(field))
          SpawnMask(field);
      }
    }

    private void SpawnMask(Vector3Int field)
    {
      var mask = Instantiate(maskPrefab, masksParent);
      
      mask.transform.localPosition = field.CubicToWorld();
      mask.transform.localScale = new Vector3(fieldSize, fieldSize, fieldSize);
      masks.Add(mask.gameObject);
    }

    private async UniTask RenderMask()
    {
      // Unity's Destroy takes effect at the end of the frame, so yielding first keeps the old
      // masks out of the render.
      await Tasks.Yield(GetDestroyToken());
      
      // The camera is enabled only for this single manual Render call, so it does not redraw every
      // frame.
      cam.enabled = true;
      cam.targetTexture = renderTexture;
      cam.Render();
      cam.enabled = false;
    }

    private void TestSize(int size)
    {
      // The task is fire-and-forget, so the caller does not wait for the render.
      RebuildMaskTexture(size).Forget();
    }
  }
}
