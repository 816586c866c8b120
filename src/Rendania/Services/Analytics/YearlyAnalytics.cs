/*
 * Reports a yearly_status snapshot each time the calendar year changes: base city stats such as
 * reputation, penalties, lost villagers, orders, glades, trade value and score, plus two entries
 * per race with its villager count and whether it counts as abandoned.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services.Analytics
{
  public class YearlyAnalytics : GameBaseAnalytics
  {
    const string YearlyStatus = "yearly_status";
    const string Year = "year";
    const string Reputation = "reputation";
    const string ReputationPenalty = "reputation_penalty";
    const string MaxReputationPenalty = "max_reputation_penalty";
    const string DeadVillagers = "dead_villagers";
    const string LeftVillagers = "left_villagers";
    const string CompletedOrders = "completed_orders";
    const string Glades = "glades";
    const string TradeValue = "trade_value";
    const string AbandonPrefix = "_abandoned";
    const string CityScore = "city_score";

    const float minRatioToAbandon = 0.05f;
    const int minVillagersForAbandonCheck = 6;

    GameStats Stats => StateService.Stats;

    public YearlyAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public override void Init()
    {
      // Year 1 and any year change after the game is finished are filtered out, so no snapshot is
      // sent for them.
      CalendarService.OnYearChanged.Where( year => year > 1 && !ReputationService.IsGameFinished() )
        .Subscribe( OnNewYear )
        .AddTo( disposables );
    }

    void OnNewYear( int year )
    {
      SendEvent( YearlyStatus, CreateNewYearParams() );
    }

    Dictionary<string, object> CreateNewYearParams()
    {
      var dict = CreateBaseParams();

      AddRacesInfo( dict );

      return dict;
    }

    Dictionary<string, object> CreateBaseParams() => new Dictionary<string, object>()
    {
      { Year, CalendarService.Year },
      { Reputation, ReputationService.Reputation.Value },
      { ReputationPenalty, ReputationService.ReputationPenalty.Value },
      { MaxReputationPenalty, Stats.maxReputationPenalty },
      { DeadVillagers, Stats.deadVillagers },
      { LeftVillagers, Stats.leftVillagers },
      { CompletedOrders, OrdersService.CountCompletedOrders() },
      { Glades, Stats.discoveredGlades },
      { TradeValue, Stats.tradeValueInAmbers },
      { CityScore, ProgressScoreService.GetScore() }
    };

    void AddRacesInfo( Dictionary<string, object> dict )
    {
      foreach ( RaceModel race in RacesService.Races )
      {
        dict.Add( race.Name, GetAmount( race ) );
        // Each race adds its name as a key and the same name with _abandoned appended, so the keys
        // depend on the race names.
        dict.Add( race.Name + AbandonPrefix, IsAbandoned( GetAmount( race ) ) );
      }
    }

    int GetAmount( RaceModel race ) => VillagersService.GetRaceAmount( race.Name );

    /// <summary>
    /// Abandoned means the race is at most 5% of the villagers, checked only above 6 villagers:
    /// with 20 villagers, 1 gives 0.05 and counts, 2 gives 0.1 and does not; with 6 or fewer it is
    /// always false.
    /// </summary>
    bool IsAbandoned( int amount )
    {
      if ( VillagersService.VillagerCount <= minVillagersForAbandonCheck )
      {
        return false;
      }

      if ( amount == 0 )
      {
        return true;
      }

      return ( float )amount / VillagersService.VillagerCount <= minRatioToAbandon;
    }
  }
}
