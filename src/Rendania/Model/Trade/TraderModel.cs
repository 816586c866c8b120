/*
 * A trader asset describing how the trader is shown, how long a visit lasts, which goods it wants
 * and offers, which effects it sells, what an assault on it does and which sounds go with it.
 * Goods come from a guaranteed list and a weighted list. goodsAmount holds the minimum and maximum
 * as x and y.
 */
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.Model.Trade
{
    [CreateAssetMenu(menuName = "Rendania/Trade/Trader")]
    public class TraderModel : SO
    {
        [Header("Presentation")]
        public LocaText displayName;
        public LocaText description;
        public LocaText dialogue;
        public LabelModel label;
        public Sprite icon;

        [Header("Visit")]
        public float arrivalTime;
        public float stayingTime;

        [Header("Goods")]
        public GoodModel[] desiredGoods = new GoodModel[0];
        public GoodRef[] guaranteedOfferedGoods = new GoodRef[0];
        public GoodRefWeight[] offeredGoods = new GoodRefWeight[0];
        [Tooltip("Min & max amount of goods offered in a visit")]
        public Vector2Int goodsAmount;

        [Header("Merchandise")]
        public EffectDrop[] merchandise = new EffectDrop[0];
        /// <summary>
        /// Defaults to three merchandise slots.
        /// </summary>
        public int merchandiseSlots = 3;

        [Header("Assault")]
        public bool canAssault = true;
        public LocaText assaultLockedTooltipText;
        /// <summary>
        /// Range limits both shares to 0–1 in the inspector only, so 0.25 means a quarter.
        /// </summary>
        [Range(0f, 1f)] public float percentageOfStolenGoods;
        [Range(0f, 1f)] public float percentageOfStolenEffects;
        public Vector2Int villagersKilledInAssault;
        public EffectModel[] assaultEffects = new EffectModel[0];

        [Header("Sounds")]
        [AllowedNull] public SoundRef arrivalSound;
        [AllowedNull] public SoundRef departureSound;
        [AllowedNull] public SoundRef panelOpenedSound;
        [AllowedNull] public SoundRef panelClosedSound;
        [AllowedNull] public SoundRef transactionSound;
    }
}
