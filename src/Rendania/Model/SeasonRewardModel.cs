/*
 * Serializable reward entry that ties an effects table to a year, season and quarter; Date
 * combines these into a GameDate on each access.
 */
using System;
using Rendania.Model.State;
using Rendania.WorldMap;

namespace Rendania.Model
{
    [Serializable]
    public class SeasonRewardModel
    {
        public int year;
        public Season season;
        public SeasonQuarter quarter;
        public EffectsTable effectsTable;
        
        public GameDate Date => new GameDate(year, season, quarter);
    }
}
