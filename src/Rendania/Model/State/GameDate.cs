/*
 * A point in game time, made of a year, a season and a quarter of that season.
 */
using Newtonsoft.Json;

namespace Rendania.Model.State
{
    public class GameDate
    {
        public int year;
        public Season season;
        public SeasonQuarter quarter;

        /// <summary>
        /// Json.NET calls this parameterless constructor when it loads a saved date, then fills the
        /// public fields.
        /// </summary>
        [JsonConstructor]
        private GameDate()
        {}

        public GameDate(int year, Season season, SeasonQuarter quarter)
        {
            this.year = year;
            this.season = season;
            this.quarter = quarter;
        }
    }
}
