using System;

namespace Rendania.Model
{
    [Serializable]
    public class WorkplaceModel
    {
        /// <summary>
        /// Starts empty; Create fills it with the races from the editor settings.
        /// </summary>
        public RaceModel[] allowedRaces = new RaceModel[0];

        // A new workplace open to every race.
        public static WorkplaceModel Create() => new WorkplaceModel
        {
            allowedRaces = Settings.LoadEditorSettings(false).Races
        };
    }
}
