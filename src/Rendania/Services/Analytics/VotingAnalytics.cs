/*
 * Sends one feature_vote event per Vote call, with the vote and feature ids as parameters, through
 * the base sender; votes are not deduplicated.
 */
using System.Collections.Generic;

namespace Rendania.Services.Analytics
{
  // The players' votes on the roadmap's features (the menu's voting popup).
  public class VotingAnalytics : BaseAnalytics
  {
    public const string VoteEvent = "feature_vote";
    public const string VoteId = "vote_id";
    public const string FeatureId = "feature_id";

    public VotingAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public void Vote( string voteId, string featureId )
    {
      SendEvent( VoteEvent, new Dictionary<string, object>
      {
        { VoteId, voteId },
        { FeatureId, featureId }
      } );
    }
  }
}
