/*
 * Describes the shape of the voting JSON that VotingPanel downloads. It has a vote id that is
 * checked against completed votes, a start and end window, and, per feature, an image name, text
 * keys, an id and remote texts.
 */
using System;

namespace Rendania.Voting
{
    public class VotingData
    {
        public DateTime startDate;
        public DateTime endDate;
        public string voteId;

        public VoteFeatureData[] featuresData;
    }

    public class VoteFeatureData
    {
        public string imageName;
        public string descKey;
        public string nameKey;
        public string featureId;
        public RemoteTextData[] nameTexts;
        public RemoteTextData[] descTexts;
    }

    [Serializable]
    public class RemoteTextData
    {
        public string loca;
        public string text;
    }
}
