/*
 * Asset of voting settings: an on/off switch, a minimum level of 6, a bucket location, a regular
 * and a dev data file name, and a flag for the dev name; nothing here picks between the two names.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Voting")]
    public class VotingConfig : SO
    {
        public bool enabled = true;
        public int minLevel = 6;
        public bool useDevFileName = true;
        public string bucketUrl = "https://voting-bucket.example/";
        public string dataFileName = "VotingData.json";
        public string dataDevFileName = "DEV_VotingData.json";
    }
}
