/*
 * Sends cornerstone pick and reroll events, listing the offered cornerstone names as numbered
 * option parameters; a pick also carries the chosen name.
 */
using System.Collections.Generic;

namespace Rendania.Services.Analytics
{
  public class CornerstonesAnalytics : GameBaseAnalytics
  {
    public const string ReputationPick = "cornerstone_pick";
    public const string OptionPrefix = "option_";
    public const string Pick = "pick";
    public const string Reroll = "cornerstone_reroll";

    public CornerstonesAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public void SendCornerstonePick( List<string> options, string pick )
    {
      var p = GetParametersFromOptions( options );
      p.Add( Pick, pick );

      SendEvent( ReputationPick, p );
    }

    /// <summary>
    /// A reroll sends only the option list, with no pick parameter.
    /// </summary>
    public void SendCornerstoneReroll( List<string> options )
    {
      var p = GetParametersFromOptions( options );

      SendEvent( Reroll, p );
    }

    Dictionary<string, object> GetParametersFromOptions( List<string> options )
    {
      var parameters = new Dictionary<string, object>();

      for ( int i = 0; i < options.Count; i++ )
      {
        // Keys are one-based like in the other analytics classes: option_1 holds the first entry.
        parameters.Add( $"{OptionPrefix}{i + 1}", options[i] );
      }

      return parameters;
    }
  }
}
