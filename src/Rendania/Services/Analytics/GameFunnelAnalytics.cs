/*
 * Turns game signals into first-time-user funnel events. Init subscribes to tutorial phases, game
 * results, game starts and completed orders, holding each subscription in the inherited
 * disposables, and every handler checks the tutorial phase, biome or finished-game count before
 * calling FtueEvent on the shared funnel analytics; signals that match no case send nothing.
 */
using Rendania.Services;
using Rendania.Tutorial.Model;
using UniRx;

namespace Rendania.Services.Analytics
{
  public class GameFunnelAnalytics : GameBaseAnalytics
  {
    FunnelAnalytics Funnel => AnalyticsService.Funnel;

    public GameFunnelAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public override void Init()
    {
      base.Init();

      PrepareForEvents();
    }

    void PrepareForEvents()
    {
      TutorialService.Phase.Subscribe( OnTutorialPhase ).AddTo( disposables );
      ReputationService.OnGameResult.Subscribe( OnGameResult ).AddTo( disposables );
      // Game-start handling runs one frame after the start is signalled, not on the same frame.
      GameController.OnGameStarted.DelayFrame( 1 ).Subscribe( OnGameStarted ).AddTo( disposables );
      OrdersService.OnOrderCompleted.Subscribe( OnOrderCompleted ).AddTo( disposables );
    }

    void OnTutorialPhase( TutorialPhase phase )
    {
      if ( phase == TutorialPhase.CameraControl )
      {
        Funnel.FtueEvent( "Tutorial1Start" );
      }

      if ( phase == TutorialPhase.Tut1End )
      {
        Funnel.FtueEvent( "Tutorial1End" );
      }

      if ( phase == TutorialPhase.Tut2Input )
      {
        Funnel.FtueEvent( "Tutorial2Start" );
      }

      if ( phase == TutorialPhase.Tut2End )
      {
        Funnel.FtueEvent( "Tutorial2End" );
      }
    }

    void OnGameResult()
    {
      if ( TutorialService.IsFirstTutorial( Biome ) )
      {
        Funnel.FtueEvent( "Tutorial1Finished" );
      }

      if ( TutorialService.IsSecondTutorial( Biome ) )
      {
        Funnel.FtueEvent( "Tutorial2Finished" );
      }

      // Exact counts, not thresholds: with gamesFinished at 3 the result is reported as
      // FirstGameFinished, at 4 as MenuSecondGameFinishedLanding, and at any other count nothing.
      if ( GetFinishedGames() == 3 )
      {
        Funnel.FtueEvent( "FirstGameFinished" );
      }

      if ( GetFinishedGames() == 4 )
      {
        Funnel.FtueEvent( "MenuSecondGameFinishedLanding" );
      }
    }

    void OnGameStarted( bool newGame )
    {
      // Only new games are reported; a continued game returns here.
      if ( !newGame )
      {
        return;
      }

      if ( GetFinishedGames() == 2 )
      {
        Funnel.FtueEvent( "FirstGameStarted" );
      }

      if ( GetFinishedGames() == 3 )
      {
        Funnel.FtueEvent( "SecondGameStarted" );
      }
    }

    void OnOrderCompleted( Model.Orders.OrderState order )
    {
      if ( !TutorialService.IsAnyTutorial( Biome ) )
      {
        return;
      }

      // The completed order's model name becomes part of the event name.
      Funnel.FtueEvent( $"TutorialOrderFinished_{order.model}" );
    }

    int GetFinishedGames() => MetaStateService.Stats.gamesFinished;
  }
}
