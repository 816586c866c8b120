/*
 * Reports an abandoned settlement as one event. It carries the biome name, the calendar year, and
 * the reputation and reputation penalty values as they are when GameAbandoned is called.
 */
using System.Collections.Generic;

namespace Rendania.Services.Analytics
{
  public class GameResultAnalytics : GameBaseAnalytics
  {
    public const string Abandoned = "game_abandoned";
    public const string BiomeParam = "biome";
    public const string Year = "year";
    public const string Reputation = "reputation";
    public const string ReputationPenalty = "reputation_penalty";

    public GameResultAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public void GameAbandoned()
    {
      SendEvent( Abandoned, new Dictionary<string, object>
      {
        { BiomeParam, Biome.Name },
        { Year, CalendarService.Year },
        { Reputation, ReputationService.Reputation.Value },
        { ReputationPenalty, ReputationService.ReputationPenalty.Value }
      } );
    }
  }
}
