/*
 * A settings asset that gathers the game's sounds by where they are heard, with the timing and
 * pitch tuning for music and ambient playback. World music, world ambient and each capital music
 * level are SoundRef sets, so every play picks one of several clips. The UI, world map, game,
 * building and trade cues are each a single SoundModel clip. The three AnimationCurves, the change
 * speed and the DOTween ease are values only: the code that plays ambient sound reads them.
 */
using DG.Tweening;
using UnityEngine;

namespace Rendania.Model.Sound
{
    [CreateAssetMenu(menuName = "Rendania/Settings/Sounds")]
    public class SoundReferences : SO
    {
        [Header("Music & Ambient")]
        public float musicBlendingTime = 2f;
        public SoundRef WorldMusic;
        public SoundRef WorldAmbient;
        /// <summary>
        /// One SoundRef per entry, each with its own set of clips and its own memory of the last
        /// clip played.
        /// </summary>
        public SoundRef[] CapitalMusicLevels;
        public AnimationCurve ambientPitchCurve;
        public AnimationCurve racesAmbientPitchCurve;
        public AnimationCurve villagersAmbientPitchCurve;
        public float ambientPitchChangeSpeed = 1f;
        /// <summary>
        /// A DOTween ease; with the default Linear, pitch moves at a constant rate between its
        /// start and end values.
        /// </summary>
        public Ease ambientPitchChangeEase = Ease.Linear;

        [Header("UI")]
        public SoundModel ButtonClick;
        public SoundModel FailedClick;
        public SoundModel PopupShow;
        public SoundModel LoadingSound;
        public SoundModel TextTyping;
        public SoundModel MetaRewardUnlock;
        public SoundModel RecipeSlotMoved;
        public SoundModel SeasonRewardsButtonShow;
        public SoundModel SeasonRewardsPopupSlot;
        public SoundModel TutorialUIShow;
        public SoundModel TutorialTextShow;

        [Header("World Map")]
        public SoundModel WorldZoomIn;
        public SoundModel WorldZoomOut;
        public SoundModel WorldPointerMove;
        /// <summary>
        /// Defaults to 0.1 and sits beside the pointer-move sound it is grouped with.
        /// </summary>
        public float WorldPointerMoveCooldown = 0.1f;
        public SoundModel CapitalShow;
        public SoundModel CycleEndStart;
        public SoundModel TutorialWorldEnd;

        [Header("Game")]
        public SoundModel GameWon;
        public SoundModel GameLost;
        public SoundModel ReputationGained;
        public SoundModel GracePeriodStart;
        public SoundModel GracePeriodTick;
        public SoundModel OrderStarted;
        public SoundModel OrderCompleted;
        public SoundModel OrderFailed;

        [Header("Buildings")]
        public SoundModel BuildingPlaced;
        public SoundModel BuildingRotated;
        public SoundModel BuildingConstruction;
        public SoundModel BuildingDestroyed;
        public SoundModel BuildingPanelShow;
        public SoundModel BuildingPanelHide;
        public SoundModel RelicStartWithWorkingEffects;
        public SoundModel RelicStopWithWorkingEffects;

        [Header("Trade")]
        public SoundModel TraderArrival;
        public SoundModel TraderDeparture;
        public SoundModel TraderAssault;
        public SoundModel TraderPanelOpened;
        public SoundModel TraderTransactionCompleted;
        public SoundModel TraderTransactionCanceled;
        public SoundModel TradingPostActiveLoop;
    }
}
