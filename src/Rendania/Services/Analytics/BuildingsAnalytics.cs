/*
 * Builds reputation reward events: the offered rewards become numbered option parameters holding
 * each reward's building, then the chosen pick or the reroll price is added and the event goes out
 * through the inherited SendEvent.
 */
using System.Collections.Generic;
using Rendania.Model.State;

namespace Rendania.Services.Analytics
{
  public class BuildingsAnalytics : GameBaseAnalytics
  {
    public const string ReputationPick = "reputation_rewards_pick";
    public const string OptionPrefix = "option_";
    public const string Pick = "pick";
    public const string Reroll = "reputation_rewards_reroll";
    public const string Price = "price";

    public BuildingsAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public void SendReputationRewardPick( List<ReputationReward> options, string pick )
    {
      var p = GetParametersFromOptions( options );
      p.Add( Pick, pick );

      SendEvent( ReputationPick, p );
    }

    public void SendReputationRewardReroll( List<ReputationReward> options, int price )
    {
      var p = GetParametersFromOptions( options );
      p.Add( Price, price );

      SendEvent( Reroll, p );
    }

    Dictionary<string, object> GetParametersFromOptions( List<ReputationReward> options )
    {
      var parameters = new Dictionary<string, object>();

      for ( int i = 0; i < options.Count; i++ )
      {
        // Numbering starts at 1, so three rewards give option_1, option_2 and option_3; an empty
        // list sends only the pick or price.
        parameters.Add( $"{OptionPrefix}{i + 1}", options[i].building );
      }

      return parameters;
    }
  }
}
