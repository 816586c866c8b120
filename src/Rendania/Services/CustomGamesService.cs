/*
 * Reads the saved layouts once, during loading, and rewrites the whole file on every save. Saving
 * stamps the layout's time and drops other layouts with the same name. It then evicts the oldest
 * by lastChange until the count fits CustomGamesState.LayoutsAmount.
 */
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.State.CustomGames;

namespace Rendania.Services
{
    // The custom games' saved layouts, in their own file in the profile's folder; the newest few are kept.
    public class CustomGamesService : MetaService, ICustomGamesService
    {
        public const string SaveFileName = "CustomGamesLayouts.save";

        public CustomGamesState State { get; private set; }

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.ProfilesService,
            Serviceable.SavesIOService,
            Serviceable.TimeService
        };

        protected override async UniTask OnLoading()
        {
            State = await LoadState();
        }

        async UniTask<CustomGamesState> LoadState()
        {
            // with no file, or when the reader returns null, an empty state is used.
            if (!File.Exists(GetSavePath()))
                return new CustomGamesState();

            return await Serviceable.SavesIOService.Get<CustomGamesState>(
                GetSavePath(),
                Texts.SaveFiles.CustomGamesLayoutsNameKey) ?? new CustomGamesState();
        }

        public void SaveLayout(CustomGameLayout layout)
        {
            layout.lastChange = Serviceable.TimeService.Time;
            // a layout with the same name is replaced, while the very object passed in is kept and
            // not added twice.
            State.layouts.RemoveAll(l => l != layout && l.name == layout.name);
            if (!State.layouts.Contains(layout))
                State.layouts.Add(layout);

            // evicts one layout per pass, each time the one with the earliest lastChange.
            while (State.layouts.Count > CustomGamesState.LayoutsAmount)
                State.layouts.Remove(State.layouts.OrderBy(l => l.lastChange).First());

            JsonIO.SaveToFile(State, GetSavePath());
            Log.Info("[CG] Custom game layouts saved");
        }

        string GetSavePath() => Path.Combine(Serviceable.ProfilesService.GetFolderPath(), SaveFileName);
    }
}
