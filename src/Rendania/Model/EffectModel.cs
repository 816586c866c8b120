/*
 * Base asset for game effects. Subclasses supply the icon, type colour, amount text and the actual
 * apply logic. This class builds localized names and descriptions, picks frame colours by rarity
 * or sign, and decides whether the effect may be drawn. When IsPerk is true, Apply and Remove
 * first register or unregister the effect under its Name with PerksService, then call the OnApply
 * or OnRemove hook, while ConsumeAsNonPerk runs OnApply alone. The draw checks consult
 * PerksService, FitnessService and MetaConditionsService, but outside an active, loaded game only
 * the unlock check decides.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.Effects;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model
{
    public abstract class EffectModel : SO, IPreviewableModel
    {
        protected const string CategoryMain = "Main";
        protected const string CategoryDescription = "Description";
        protected const string CategoryPerk = "Perk";
        protected const string CategoryEffect = "Effect";
        
        [AllowedNull] public Sprite overrideIcon;
        [SerializeField] LocaText displayName;
        public LabelModel label;
        public bool hasSuffix;
        [SerializeField] LocaText suffix;
        [SerializeField] protected LocaText description;
        [AllowedNull] public Sprite overrideFrame;

        [Space(20f)]
        public EffectRarity rarity;
        public int tradingBuyValue;
        public bool forcePerkChecks;
        public bool isEthereal;
        /// <summary>
        /// A value of 0 or less means no limit; otherwise this is the number of perk stacks of this
        /// effect at which it stops being drawable.
        /// </summary>
        public int drawLimit;
        public bool forceHideOnHUD;
        public bool forceShowInEditorPreview;
        public bool forceHideInEditorPreview;
        public bool isPositive;
        public bool frameColorByPositive;
        public ModelTag[] usabilityTags;
        /// <summary>
        /// Perks whose presence makes this effect undrawable; this is checked only when IsPerk is
        /// true.
        /// </summary>
        public EffectModel[] blockedBy;
        
        [Space(20f)]
        public bool formatDescription = true;

        
        public abstract bool IsPerk { get; }
        public abstract string GetAmountText();
        protected abstract Sprite GetDefaultIcon();
        protected abstract Color GetTypeColor();
        public abstract bool HasImpactOn(BuildingModel building);
        protected abstract void OnApply(EffectContextType contextType, int contextId);

        /// <summary>
        /// Goes through GetDescriptionPreview, so a failure while building the description gives a
        /// placeholder instead of an exception.
        /// </summary>
        private string DescriptionPreview => GetDescriptionPreview();
        
        public string Description => GetFullDescription();

        /// <summary>
        /// The comparison relies on enum order: Altar and every rarity declared after it get the
        /// localized altar suffix appended after a space.
        /// </summary>
        public string DisplayName => rarity >= EffectRarity.Altar
            ? $"{displayName.Text} {GetText("Effect_AltarSuffix")}"
            : displayName.Text;

        public string DisplayNameKey => displayName.key;

        protected virtual string FormatedDescription => description.Text;
        
        protected virtual string GetDescriptionInfo => "No dynamic arguments";

        protected virtual bool DescriptionVisable => true;

        public virtual bool CanInteract => false;
        public virtual bool HasStoredAmount => false;
        public virtual int GetStoredAmount => 0;

        public virtual void Interact()
        {
        }

        public virtual void PreviewStart(EffectContextType contextType, int contextId)
        {
        }

        public virtual void PreviewEnd(EffectContextType contextType, int contextId)
        {
        }

        Sprite IPreviewableModel.Icon => GetIcon();
        
        /// <summary>
        /// Reading NewName returns the asset Name, and assigning it renames the asset through
        /// Rename.
        /// </summary>
        protected string NewName
        {
            get => Name;
            set => Rename(value);
        }

        /// <summary>
        /// Builds Description from the raw or formatted text, followed by a space and the suffix
        /// when hasSuffix is set.
        /// </summary>
        string GetFullDescription()
        {
            return hasSuffix ? $"{GetRawDescription()} {suffix.Text}" : GetRawDescription();
        }

        string GetRawDescription()
        {
            return formatDescription ? FormatedDescription : description.Text;
        }

        /// <summary>
        /// Unity's implicit bool conversion treats an unassigned overrideIcon as false, so the
        /// subclass default icon is used.
        /// </summary>
        public Sprite GetIcon() => overrideIcon ? overrideIcon : GetDefaultIcon();

        /// <summary>
        /// The perk is registered before OnApply runs, and Remove keeps the same order by
        /// unregistering before OnRemove.
        /// </summary>
        public void Apply(EffectContextType contextType = EffectContextType.None, int contextId = 0)
        {
            if (IsPerk)
                AddAsPerk();
            OnApply(contextType, contextId);
        }

        public void Remove(EffectContextType contextType = EffectContextType.None, int contextId = 0)
        {
            if (IsPerk)
                RemoveFromPerks();
            OnRemove(contextType, contextId);
        }

        protected virtual void OnRemove(EffectContextType contextType, int contextId)
        {
            
        }
        
        public virtual string GetRawAmountText() => null;
        
        /// <summary>
        /// Runs OnApply without registering a perk, even when IsPerk is true.
        /// </summary>
        public void ConsumeAsNonPerk(EffectContextType contextType = EffectContextType.None, int contextId = 0) =>
            OnApply(contextType, contextId);

        /// <summary>
        /// Registers the perk under the asset Name, passing the HUD hide flag and GetDuration,
        /// which is 0 unless overridden.
        /// </summary>
        void AddAsPerk() => PerksService.AddPerk(Name, forceHideOnHUD, GetDuration());

        void RemoveFromPerks() => PerksService.RemovePerk(Name);

        protected virtual float GetDuration() => 0;

        public virtual float GetFloatAmount() => 0;
        public virtual int GetIntAmount() => 0;
        public virtual string GetDescriptionArgument(int index) => null;
        
        public virtual string GetTooltipFootnote() => null;

        /// <summary>
        /// The conditions short-circuit from left to right, so later services are not queried once
        /// an earlier check fails.
        /// </summary>
        public virtual bool CanBeDrawn()
        {
            return IsUnlocked()
                   && !ReachedLimit()
                   && !IsBlockedByExistingEffects()
                   && Fits();
        }

        /// <summary>
        /// Outside an active game, or before effects are loaded, nothing blocks. Otherwise a perk
        /// is blocked when any effect in blockedBy is currently held as a perk, and non-perks are
        /// never blocked.
        /// </summary>
        bool IsBlockedByExistingEffects()
        {
            if (!IsGameActive || !EffectsService.Loaded)
                return false;
            
            return IsPerk && blockedBy.Any(PerksService.HasPerk);
        }

        /// <summary>
        /// Example: with drawLimit 2, when PerksService reports 2 stacks of Name the limit is
        /// reached and the effect cannot be drawn. A drawLimit of 0 never limits.
        /// </summary>
        protected bool ReachedLimit()
        {
            if (!IsGameActive || !EffectsService.Loaded)
                return false;
            
            return IsPerk && drawLimit > 0 && PerksService.GetStacks(Name) >= drawLimit;
        }
        
        /// <summary>
        /// Defaults to fitting when no game is active or effects are not loaded; otherwise
        /// FitnessService decides.
        /// </summary>
        protected virtual bool Fits()
        {
            if (!IsGameActive || !EffectsService.Loaded)
                return true;
            
            return FitnessService.Fits(this);
        }

        public virtual bool IsUnlocked()
        {
            return MetaConditionsService.IsUnlocked(this);
        }

        string GetDescriptionPreview()
        {
            // Any exception thrown while building the description is caught, and a fixed
            // placeholder string is returned instead.
            try
            {
                return Description;
            }
            catch
            {
                return "- fill missing elements -";
            }
        }

        protected Color GetDefaultColor() => 
            isPositive ? Settings.RewardColorCommonPositive : Settings.RewardColorCommonNegative;

        /// <summary>
        /// Zero counts as not positive, so an amount of 0 gets the negative colour, or the positive
        /// colour when reversed is set.
        /// </summary>
        protected Color GetAmountColor(float amount, bool reversed = false) =>
            amount > 0f
                ? (reversed ? Settings.RewardColorCommonNegative : Settings.RewardColorCommonPositive)
                : (reversed ? Settings.RewardColorCommonPositive : Settings.RewardColorCommonNegative);

        /// <summary>
        /// frameColorByPositive takes precedence over rarity. Otherwise Common uses the subclass
        /// type colour and every other rarity uses its shared colour from Prefabs.
        /// </summary>
        public Color GetColor()
        {
            if (frameColorByPositive)
                return isPositive ? Settings.RewardColorCommonPositive : Settings.RewardColorCommonNegative;

            return rarity == EffectRarity.Common ? GetTypeColor() : GetColorFor(rarity);
        }

        /// <summary>
        /// Rarities without a case here, such as Altar, fall back to commonColor.
        /// </summary>
        Color GetColorFor(EffectRarity rarity)
        {
            switch (rarity)
            {
                case EffectRarity.Uncommon: return Prefabs.uncommonColor;
                case EffectRarity.Rare: return Prefabs.rareColor;
                case EffectRarity.Epic: return Prefabs.epicColor;
                case EffectRarity.Legendary: return Prefabs.legendaryColor;
                case EffectRarity.Mythic: return Prefabs.mythicColor;
            }

            return Prefabs.commonColor;
        }

        /// <summary>
        /// Returns true only when the received context equals the allowed one; a mismatch is logged
        /// as an error and returns false.
        /// </summary>
        protected bool IsSupportedContext(EffectContextType value, EffectContextType allowed)
        {
            if (allowed != value)
            {
                Log.Error($"{this} encountered context error! Expected context {allowed} but received {value}!");
                return false;
            }

            return true;
        }

        bool HasPerkChecks() => IsPerk || forcePerkChecks;
    }
}
