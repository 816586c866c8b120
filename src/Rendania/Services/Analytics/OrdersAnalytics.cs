/*
 * Sends order analytics: which orders were offered and picked, how each order ended, and when
 * relic orders start and complete. Outcome events share the orders_finished name and differ by the
 * completed and timed flags.
 */
using System.Collections.Generic;

namespace Rendania.Services.Analytics
{
  public class OrdersAnalytics : GameBaseAnalytics
  {
    public const string OrdersPick = "orders_pick";
    public const string OrdersFinished = "orders_finished";
    public const string OptionPrefix = "option_";

    public const string Order = "order";
    public const string Completed = "completed";
    public const string Timed = "timed";

    public const string Pick = "pick";

    public const string RelicOrderStarted = "orders_relic_started";
    public const string RelicOrderCompleted = "orders_relic_completed";

    public OrdersAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public void SendRelicOrderStarted( string model )
    {
      // Relic events carry a single order parameter holding the model name.
      SendEvent( RelicOrderStarted, Order, model );
    }

    public void SendRelicOrderCompleted( string model )
    {
      SendEvent( RelicOrderCompleted, Order, model );
    }

    public void SendOrderPick( List<string> options, string pick )
    {
      var p = GetParametersFromOptions( options );
      p.Add( Pick, pick );

      SendEvent( OrdersPick, p );
    }

    /// <summary>
    /// A failure is reported as orders_finished with completed false and timed forced to true, so
    /// it differs from SendOrderNotCompleted only when that is called with isTimed false.
    /// </summary>
    public void SendOrderFailed( string order )
    {
      var p = new Dictionary<string, object>()
      {
        { Order, order },
        { Completed, false },
        { Timed, true }
      };

      SendEvent( OrdersFinished, p );
    }

    public void SendOrderNotCompleted( string order, bool isTimed )
    {
      var p = new Dictionary<string, object>()
      {
        { Order, order },
        { Completed, false },
        { Timed, isTimed }
      };

      SendEvent( OrdersFinished, p );
    }

    public void SendOrderCompleted( string order, bool isTimed )
    {
      var p = new Dictionary<string, object>()
      {
        { Order, order },
        { Completed, true },
        { Timed, isTimed }
      };

      SendEvent( OrdersFinished, p );
    }

    Dictionary<string, object> GetParametersFromOptions( List<string> options )
    {
      var parameters = new Dictionary<string, object>();

      for ( int i = 0; i < options.Count; i++ )
      {
        // Options are numbered from 1, so the first offered order is option_1; the pick key is
        // added after them.
        parameters.Add( $"{OptionPrefix}{i + 1}", options[i] );
      }

      return parameters;
    }
  }
}
