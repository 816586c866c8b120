/*
 * Maps a season to a music track and an ambient track, and a villager count to one of three
 * ambient layers, all as SoundRef values set in the asset. The season lookups are plain switches,
 * and the villager lookup compares the count against two thresholds.
 */
using System;
using Rendania.Model.Sound;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/Music")]
    public class MusicConfig : SO {
        [Header("MUSIC")]
        [SerializeField] SoundRef drizzleMusic;
        [SerializeField] SoundRef clearanceMusic;
        [SerializeField] SoundRef stormMusic;

        [Header("AMBIENT")]
        [SerializeField] SoundRef drizzleAmbient;
        [SerializeField] SoundRef clearanceAmbient;
        [SerializeField] SoundRef stormAmbient;

        [Header("VILLAGERS AMBIENT")]
        [SerializeField] SoundRef lowAmountVillagersAmbient;
        [SerializeField] int amountForMediumVillagersAmbient = 10;
        [SerializeField] SoundRef mediumAmountVillagersAmbient;
        [SerializeField] int amountForHighVillagersAmbient = 20;
        [SerializeField] SoundRef highAmountVillagersAmbient;

        /// <summary>
        /// Throws NotImplementedException with the season's name for any season beyond the three
        /// handled, so adding a season needs a case here and in GetAmbientFor.
        /// </summary>
        public SoundRef GetMusicFor(Season season) {
            switch (season) {
                case Season.Drizzle:
                    return drizzleMusic;
                case Season.Clearance:
                    return clearanceMusic;
                case Season.Storm:
                    return stormMusic;
                default:
                    throw new NotImplementedException(season.ToString());
            }
        }

        public SoundRef GetAmbientFor(Season season) {
            switch (season) {
                case Season.Drizzle:
                    return drizzleAmbient;
                case Season.Clearance:
                    return clearanceAmbient;
                case Season.Storm:
                    return stormAmbient;
                default:
                    throw new NotImplementedException(season.ToString());
            }
        }

        /// <summary>
        /// Checks the high threshold first so that larger counts don't stop at medium. With the
        /// defaults 10 and 20, a count of 25 or 20 gives high, 15 gives medium, and 5 or a negative
        /// count gives low.
        /// </summary>
        public SoundRef GetVillagersAmbientFor(int villagersAmount) {
            if (villagersAmount >= amountForHighVillagersAmbient)
                return highAmountVillagersAmbient;
            
            if (villagersAmount >= amountForMediumVillagersAmbient)
                return mediumAmountVillagersAmbient;

            return lowAmountVillagersAmbient;
        }
    }
}
