/*
 * Asset grouping blight settings: starting effects, hearth corruption health, the fuel good, wiki
 * and category references, timings for fights, transitions and sounds, and the delay range for
 * cyst animations.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Blight")]
    public class BlightConfig : SO
    {
        [Header("Conditions")]
        public EffectModel[] initialEffects;
        [Header("Corruption")]
        public int           hearthBaseHP;
        public EffectModel   corruptionEffect;
        [Header("Fuel")]
        public GoodModel     blightPostFuel;
        [Header("Others")]
        public WikiTopic     blightWikiTopic;
        public BuildingCategoryModel blightPostCategory;
        [Header("Logic")]
        public float          transitionDuration = 5;
        public float          blightFightersPreparationTime = 10;
        /// <summary>
        /// The default .002 per cyst each second equals 0.12 per cyst each minute.
        /// </summary>
        public float          corruptioPerCystPerSecond = .002f;
        /// <summary>
        /// Negative by default, unlike the positive per-cyst rate above.
        /// </summary>
        public int            corruptionPerRemovedCyst  = -50;
        [Header("Sounds")]
        public float timeToOpenSound = 10;
        public float timeToOpenCompletedSound = 10;
        public float timeToHoldSound = 5;
        [Header("Visual")] 
        public Vector2 cystAnimationDelayRange = new(0, .15f);
    }
}
