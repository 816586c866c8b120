/*
 * Sends funnel events through the base sender. FtueEvent and TutorialPhase check sets kept in the
 * meta analytics state and record each step before sending it, so a repeated call is dropped.
 * Tutorial skips and demo conversions are sent on every call.
 */
using Rendania.Model.State;
using Rendania.Tutorial.Model;

namespace Rendania.Services.Analytics
{
  // The first-time user experience: each FTUE event and tutorial step is sent once per profile (the meta save
  // remembers which were sent).
  public class FunnelAnalytics : BaseAnalytics
  {
    public const string Ftue = "ftue";
    public const string Step = "step";
    public const string TutorialStep = "tutorial_step";
    public const string TutorialSkipped = "tutorial_skipped";
    public const string DemoConverted = "demo_converted";
    public const string Phase = "phase";

    MetaAnalyticsState State => MetaStateService.Analytics;

    public FunnelAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public void FtueEvent( string step )
    {
      if ( State.completedFtueEvents.Contains( step ) )
      {
        return;
      }

      State.completedFtueEvents.Add( step );
      SendEvent( Ftue, Step, step );
    }

    public void MenuLoaded() => FtueEvent( "MenuLoaded" );

    public void IntroStarted() => FtueEvent( "IntroStarted" );

    public void IntroFinished() => FtueEvent( "IntroFinished" );

    public void TutorialPhase( TutorialPhase phase )
    {
      if ( State.ftueSteps.Contains( phase ) )
      {
        return;
      }

      State.ftueSteps.Add( phase );
      // The phase is sent as its enum name.
      SendEvent( TutorialStep, Phase, phase.ToString() );
    }

    public void OnTutorialSkipped( TutorialPhase phase )
    {
      SendEvent( TutorialSkipped, Phase, phase.ToString() );
    }

    public void OnDemoConverted()
    {
      SendEvent( DemoConverted );
    }
  }
}
