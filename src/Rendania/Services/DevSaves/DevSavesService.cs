/*
 * Debug tool that saves the whole game state to JSON files in a DevSaves folder under the
 * persistent data path and loads them back by hotkey. A manifest lists the saves, newest first; it
 * is read at load time, or starts empty when its file is missing. An every-frame subscription then
 * polls the hotkeys. Saving writes the state file and then the manifest while
 * GameSaveService.IsSaving is set. Loading reads the chosen file and hands it to GameSaveService
 * before starting Controller.LoadGame.
 */
using System.Collections.Generic;
using System.IO;
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services.DevSaves
{
  public class DevSavesManifest
  {
    /// <summary>
    /// Kept newest first because each new entry is inserted at index 0.
    /// </summary>
    public List<DevSave> saves = new List<DevSave>();
  }

  public class DevSave
  {
    public string name;
    public long timeStamp;
  }

  public class DevSavesService : Service, IDevSavesService
  {
    private const string BasePath = "DevSaves";
    private const string ManifestPath = "DevSaves/Manifest.json";


    private DevSavesManifest manifest;

    protected override async UniTask OnLoading()
    {
      var manifest = await LoadManifest();
      this.manifest = manifest;
      // Input polling starts only after the manifest is assigned, because DevLoad indexes into it.
      PrepareForInput();
    }

    private async UniTask<DevSavesManifest> LoadManifest()
    {
      if (File.Exists(GetManifestPath()))
        return await LoadManifestFromFile();

      return new DevSavesManifest();
    }

    private async UniTask<DevSavesManifest> LoadManifestFromFile() =>
      JSON.FromJson<DevSavesManifest>(await GetFromFile(GetManifestPath()));

    #region Input

    private void PrepareForInput() =>
      RXService.EveryUpdate()
               .Subscribe(_ => CheckForInput());

    private void CheckForInput()
    {
      if (InputService.WasTriggered(InputConfig.DevSave))
        DevSave();
      // The ten load keys map to indices 0 to 9, which are the ten most recent saves, with
      // DevLoad1 the newest.
      if (InputService.WasTriggered(InputConfig.DevLoad1))
        DevLoad(0);
      if (InputService.WasTriggered(InputConfig.DevLoad2))
        DevLoad(1);
      if (InputService.WasTriggered(InputConfig.DevLoad3))
        DevLoad(2);
      if (InputService.WasTriggered(InputConfig.DevLoad4))
        DevLoad(3);
      if (InputService.WasTriggered(InputConfig.DevLoad5))
        DevLoad(4);
      if (InputService.WasTriggered(InputConfig.DevLoad6))
        DevLoad(5);
      if (InputService.WasTriggered(InputConfig.DevLoad7))
        DevLoad(6);
      if (InputService.WasTriggered(InputConfig.DevLoad8))
        DevLoad(7);
      if (InputService.WasTriggered(InputConfig.DevLoad9))
        DevLoad(8);
      if (InputService.WasTriggered(InputConfig.DevLoad10))
        DevLoad(9);
    }

    #endregion

    #region Save to file

    private void DevSave()
    {
      if (!IsGameActive)
      {
        Log.Info("[DVS] Can't save right now. Game is not ready.");
        return;
      }

      DevSaveAsync().Forget();
    }

    private async UniTask DevSaveAsync()
    {
      GameSaveService.IsSaving.Value = true;

      await SaveGameSave();
      await SaveManifest();

      GameSaveService.IsSaving.Value = false;
    }

    private async UniTask SaveGameSave()
    {
      // Yields one step, cancellable by the controller token, before the state is serialized.
      await Tasks.Yield(Controller.GetToken());

      DevSave newEntry = CreateNewSaveEntry();
      // The new entry goes to the front so that index 0 stays the newest; the manifest file is
      // written only after this save file.
      manifest.saves.Insert(0, newEntry);
      await SaveToFile(JSON.ToJson(StateService.State), GetSavePath(newEntry.name));
    }

    private async UniTask SaveManifest() =>
      await SaveToFile(JSON.ToJson(manifest), GetManifestPath());

    #endregion

    #region Load from file

    private void DevLoad(int index)
    {
      // The bounds check comes first so that GetSavePath(index) never reads past the list; entries
      // whose file has been deleted are also rejected.
      if (index >= manifest.saves.Count || !File.Exists(GetSavePath(index)))
      {
        Log.Info($"[DVS] Loading {index} failed. No save with that index exist!");
        return;
      }

      Log.Info($"[DVS] Loading save {index}");

      DevLoadAsync(index).Forget();
    }

    private async UniTask DevLoadAsync(int index)
    {
      string json = await GetFromFile(GetSavePath(index));

      // The order is fixed: the save is injected, loading is requested, and only then does the
      // controller start loading the game.
      GameSaveService.InjectSave(JSON.FromJson<GameState>(json));
      GameSaveService.RequestLoading();
      Controller.LoadGame().Forget();
    }

    #endregion

    private DevSave CreateNewSaveEntry() =>
      new DevSave
      {
        name = $"DevSave_{TimeService.UtcNow:MMddTHHmmss}.json",
        timeStamp = TimeService.Time
      };

    private string GetManifestPath() => System.IO.Path.Combine(ProfilesService.GetPersistentDataPath(), ManifestPath);

    private string GetSavePath(int index) => GetSavePath(manifest.saves[index].name);

    private string GetSavePath(string entryName) => System.IO.Path.Combine(ProfilesService.GetPersistentDataPath(), BasePath, entryName);

    private async UniTask SaveToFile(string json, string path)
    {
      // The folder is created before every write so that the first save works on a fresh profile;
      // CreateDirectory does nothing when the folder already exists.
      Directory.CreateDirectory(Path.Combine(ProfilesService.GetPersistentDataPath(), BasePath));

      // This StreamWriter constructor replaces an existing file at the path instead of appending
      // to it.
      using (StreamWriter sw = new StreamWriter(path))
        await sw.WriteAsync(json);
    }

    private async UniTask<string> GetFromFile(string path)
    {
      using (StreamReader sw = new StreamReader(path))
        return await sw.ReadToEndAsync();
    }
  }
}
