/*
 * Repairs a loaded world save in the same way as the meta save fixer. Fix first writes a backup
 * when the save's version differs from the app version. It then drops factions that the settings
 * no longer define. A failure is logged, and the state is returned either way.
 */
using System;
using System.Linq;
using Rendania.Model.Configs;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Services.Meta
{
  public class WorldStateFixer : Serviceable
  {
    public const string worldBackupFileName = "WorldSave_Backup.save";

    private readonly WorldState state;

    public WorldStateFixer(WorldState state) => this.state = state;

    public WorldState Fix()
    {
      // Runs before the try, so the backup holds the state before any change.
      EnsureCopy();

      try
      {
        FixWorldFactions();
      }
      catch (Exception e)
      {
        Log.Error("Failed to fix world state! Save can become unstable! Backup completed.");
        Log.Exception(e);
      }

      return state;
    }

    private void FixWorldFactions()
    {
      // Rebuilds the faction dictionary and keeps only keys the settings still contain.
      state.factions = state.factions.Where(f => Settings.ContainsFaction(f.Key)).ToDictionary(pair => pair.Key, pair => pair.Value);
    }

    private void EnsureCopy()
    {
      if (!IsInvalidVersion())
        return;

      Log.Info($"[GS] Old version detected, {state.version} vs {Application.version}! Creating backup...");

      CreateCopy();

      Log.Info($"[GS] Backup ready at {GetBackupPath()}");
    }

    private void CreateCopy()
    {
      JsonIO.SaveToFile(state, GetBackupPath());
    }

    private string GetBackupPath() =>
      System.IO.Path.Combine(ProfilesService.GetFolderPath(), worldBackupFileName);

    private bool IsInvalidVersion() => state.version != Application.version;
  }
}
