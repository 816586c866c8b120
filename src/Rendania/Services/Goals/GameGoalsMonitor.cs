/*
 * Routes in-game events to the meta goals that track them. Init picks every goal that is not
 * completed, not legacy and not locked out of the demo, sorts it by model type into one of seven
 * dictionaries, then subscribes to glade reveals, order completions, reputation changes and
 * per-frame updates, each handler passing the event to the goals of the matching types.
 * RecalculateGameGoals is called separately when a game ends and reaches every monitored goal
 * regardless of type.
 */
using System;
using System.Collections.Generic;
using Rendania.Model.Goals;
using Rendania.Model.Orders;
using Rendania.Model.State;
using UniRx;
using ObservableExtensions = UniRx.ObservableExtensions;

namespace Rendania.Services.Goals
{
  public class GameGoalsMonitor : Serviceable, IDisposable
  {
    /// <summary>
    /// Supplied by the caller in Init and disposed by Dispose, so disposing here also ends whatever
    /// else the caller added to that collection.
    /// </summary>
    CompositeDisposable disposables;

    public void Init( CompositeDisposable disposables )
    {
      // Goals are sorted before the subscriptions start; calling Init a second time would add the
      // same GoalState keys again and Dictionary.Add would throw.
      this.disposables = disposables;
      MonitorCurrentGoals();
      PrepareForGlades();
      PrepareForOrders();
      PrepareForReputation();
      PrepareForUpdate();
    }

    void MonitorCurrentGoals()
    {
      foreach ( GoalState g in MetaStateService.Goals.goals )
      {
        if ( ShouldBeMonitored( g ) )
        {
          MonitorGoal( g );
        }
      }
    }

    bool ShouldBeMonitored( GoalState state )
    {
      if ( state.completed )
      {
        return false;
      }

      if ( state.isLegacy )
      {
        return false;
      }

      if ( IsLockedByDemo( state ) )
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// In a demo build only goals whose model is marked isInDemo are monitored; outside a demo
    /// nothing is locked.
    /// </summary>
    bool IsLockedByDemo( GoalState state ) => Build.isDemo && !GetModel( state ).isInDemo;

    void MonitorGoal( GoalState state )
    {
      MonitorGoal( state, GetModel( state ) );
    }

    /// <summary>
    /// Type checks run in order and the first match returns, so a goal lands in at most one
    /// dictionary; other goal types get no live events and only see GameFinished.
    /// </summary>
    void MonitorGoal( GoalState state, GoalModel model )
    {
      if ( model is GladeDiscoveryGoalModel d )
      {
        gladesDiscovery.Add( state, d );
        return;
      }

      if ( model is GladeDiscoveryInYearsGoalModel dy )
      {
        gladesDiscoveryInYears.Add( state, dy );
        return;
      }

      if ( model is CompleteOrdersGoalModel co )
      {
        completeOrders.Add( state, co );
        return;
      }

      if ( model is WinWithCompletedOrdersGoalModel wo )
      {
        winWithOrders.Add( state, wo );
        return;
      }

      if ( model is ResolveReputationGoalModel rr )
      {
        resolveReputation.Add( state, rr );
        return;
      }

      if ( model is WinGamesWithResolveGoalModel wr )
      {
        winGamesWithResolve.Add( state, wr );
        return;
      }

      if ( model is FulfillNeedsGoalModel fn )
      {
        fulfillNeeds.Add( state, fn );
        return;
      }
    }

    void PrepareForGlades()
    {
      GladesService.OnGladeRevealed.Subscribe( GladeDiscovered ).AddTo( disposables );
    }

    void PrepareForOrders()
    {
      OrdersService.OnOrderCompleted.Subscribe( OrderCompleted ).AddTo( disposables );
    }

    void PrepareForReputation()
    {
      ReputationService.OnReputationChanged.Subscribe( ReputationChanged ).AddTo( disposables );
    }

    void PrepareForUpdate()
    {
      RXService.EveryUpdate().Subscribe( Update ).AddTo( disposables );
    }

    void OrderCompleted( OrderState state )
    {
      foreach ( KeyValuePair<GoalState, CompleteOrdersGoalModel> pair in completeOrders )
      {
        // Each goal is told whether the completed order was one that could fail, looked up from
        // the order's settings by model.
        pair.Value.OrderCompleted( pair.Key, Settings.GetOrder( state.model ).canBeFailed );
      }

      foreach ( KeyValuePair<GoalState, WinWithCompletedOrdersGoalModel> pair in winWithOrders )
      {
        pair.Value.OrderCompleted( pair.Key, Settings.GetOrder( state.model ).canBeFailed );
      }
    }

    void ReputationChanged( ReputationChange change )
    {
      foreach ( KeyValuePair<GoalState, ResolveReputationGoalModel> pair in resolveReputation )
      {
        pair.Value.ReputationGained( pair.Key, change );
      }

      foreach ( KeyValuePair<GoalState, WinGamesWithResolveGoalModel> pair in winGamesWithResolve )
      {
        pair.Value.ReputationGained( pair.Key, change );
      }
    }

    void GladeDiscovered( GladeState glade )
    {
      foreach ( KeyValuePair<GoalState, GladeDiscoveryGoalModel> pair in gladesDiscovery )
      {
        pair.Value.GladeDiscovered( pair.Key, glade );
      }

      foreach ( KeyValuePair<GoalState, GladeDiscoveryInYearsGoalModel> pair in gladesDiscoveryInYears )
      {
        pair.Value.GladeDiscovered( pair.Key, glade );
      }
    }

    /// <summary>
    /// Runs every frame, so fulfill-needs goals are polled instead of reacting to an event.
    /// </summary>
    void Update()
    {
      foreach ( KeyValuePair<GoalState, FulfillNeedsGoalModel> pair in fulfillNeeds )
      {
        pair.Value.OnUpdate( pair.Key );
      }
    }

    public void RecalculateGameGoals( bool hasWon )
    {
      // ShouldBeMonitored is re-evaluated here, so goals completed during the game are skipped,
      // while unmatched goal types are still included.
      foreach ( GoalState g in MetaStateService.Goals.goals )
      {
        if ( ShouldBeMonitored( g ) )
        {
          GetModel( g ).GameFinished( g, hasWon );
        }
      }
    }

    public void Dispose()
    {
      // Null-conditional because disposables is only set by Init.
      disposables?.Dispose();
    }

    GoalModel GetModel( GoalState state ) => Settings.GetGoal( state.model );

    /// <summary>
    /// Keyed by goal state, each dictionary holds the goals whose model has that type, filled by
    /// MonitorGoal during Init.
    /// </summary>
    readonly Dictionary<GoalState, GladeDiscoveryGoalModel> gladesDiscovery =
      new Dictionary<GoalState, GladeDiscoveryGoalModel>();

    readonly Dictionary<GoalState, GladeDiscoveryInYearsGoalModel> gladesDiscoveryInYears =
      new Dictionary<GoalState, GladeDiscoveryInYearsGoalModel>();

    readonly Dictionary<GoalState, CompleteOrdersGoalModel> completeOrders =
      new Dictionary<GoalState, CompleteOrdersGoalModel>();

    readonly Dictionary<GoalState, WinWithCompletedOrdersGoalModel> winWithOrders =
      new Dictionary<GoalState, WinWithCompletedOrdersGoalModel>();

    readonly Dictionary<GoalState, ResolveReputationGoalModel> resolveReputation =
      new Dictionary<GoalState, ResolveReputationGoalModel>();

    readonly Dictionary<GoalState, WinGamesWithResolveGoalModel> winGamesWithResolve =
      new Dictionary<GoalState, WinGamesWithResolveGoalModel>();

    readonly Dictionary<GoalState, FulfillNeedsGoalModel> fulfillNeeds =
      new Dictionary<GoalState, FulfillNeedsGoalModel>();
  }
}
