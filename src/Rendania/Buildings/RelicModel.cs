/*
 * Asset data for one kind of relic, read by Relic at run time: working time, required goods per
 * difficulty, order, sounds, removal behaviour, and reward and effect setups (either static or
 * tiered by time). It also carries validation helpers, of which GetProblems adds a check that
 * required goods are not defined when requrieGoods is off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.LandPatches;
using Rendania.Model.Orders;
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Building/Relic")]
  public class RelicModel : UpgradableBuildingModel
  {
    private const string CategoryRelic = "Relic";
    private const string CategoryDifficulty = "Diff";
    private const string CategoryOrder = "Order";

    public bool hasWorkingTime = true;
    /// <summary>
    /// Relic multiplies this by the difficulty's workingTimeRatio before effects modify it, and
    /// each extra worker shortens it by workTimeReducedPerWorker.
    /// </summary>
    public float workTime = 5f;
    public float workTimeReducedPerWorker = 10;
    public AnimHookType workersAnimType = AnimHookType.Gathering;
    public string workersAnimFlag = "Using";

    public LabelModel label;
    [AllowedNull]
    public Sprite overrideIndicatorIcon;
    public ModelTag[] relicsTags;
    public DangerLevel dangerLevel;
    public ProfessionModel profession;

    public bool hasOrder;
    [AllowedNull]
    public OrderModel orderModel;
    public WorkplaceModel[] workplaces;
    public bool forceRequirements;

    public bool overridePanelButton;
    public LocaText panelButtonText;

    [Header("Sounds")]
    [AllowedNull]
    public SoundRef staticLoop;
    [AllowedNull]
    public SoundRef investigationStartSound;
    [AllowedNull]
    public SoundRef resolvedSound;
    [AllowedNull]
    public SoundRef removedSound;

    [Header("Solving")]
    public bool isGladeEvent = true;
    public bool isInDemo = true;
    /// <summary>
    /// When set, the relic plays removeAfterAnim and removes itself removeAfterDelay seconds after
    /// all its reward goods are unloaded.
    /// </summary>
    public bool removeAfter;
    public float removeAfterDelay;
    public string removeAfterAnim;

    [AllowedNull]
    public string workingAnim;

    public LandPatchModel[] grassToGenerate;
    /// <summary>
    /// One entry is chosen per game by the biome's difficulty index, so entries should be ordered
    /// by ascending difficulty.
    /// </summary>
    public RelicDifficulty[] difficulties;

    public bool requrieGoods;

    /// <summary>
    /// When set, rewards come from rewardsTiers and rewardsSets go unused. Otherwise a picked entry
    /// of rewardsSets is used.
    /// </summary>
    public bool hasDynamicRewards;
    public RewardStep[] rewardsTiers;

    public EffectsSet[] rewardsSets;

    /// <summary>
    /// When set, effectsTiers replace activeEffects, and each tier is applied in turn as its time
    /// comes.
    /// </summary>
    public bool hasDynamicEffects;
    /// <summary>
    /// Unlocked state reapply as long as it's active
    /// </summary>
    public bool isContinuous;
    public bool areEffectsPermanent;
    /// <summary>
    /// Controls whether the last tier's effects are removed once per continuous repeat or only once
    /// in total.
    /// </summary>
    public bool removeEffectsByStacks;
    public EffectStep[] effectsTiers;
    public EffectModel[] activeEffects;

    public Relic prefab;

    public override Building Prefab => prefab;
    public override ProfessionModel Profession => profession;
    public override bool IsProductionBuilding => false;
    /// <summary>
    /// Both rely on the declaration order of DangerLevel, so more dangerous levels must compare
    /// higher.
    /// </summary>
    public bool IsNegative => dangerLevel >= DangerLevel.Negative;
    public bool IsDangerous => dangerLevel >= DangerLevel.Dangerous;
    /// <summary>
    /// Only the first difficulty entry is checked.
    /// </summary>
    public bool HasWorkingEffects => difficulties[0].workingEffects.Length > 0;

    private bool HaveUselessRewardSets () => hasDynamicRewards && rewardsSets.Length > 0;
    private bool HaveUselessRewardsTiers () => !hasDynamicRewards && rewardsTiers.Length > 0;
    private bool HaveUselessStaticEffects () => hasDynamicEffects && activeEffects.Length > 0;
    private bool HaveUselessEffectsTiers () => !hasDynamicEffects && effectsTiers.Length > 0;
    /// <summary>
    /// True when the time saved by a full set of workers would exceed the base time. For example, 5
    /// s with 2 workplaces saving 10 s each gives -15.
    /// </summary>
    private bool WorkTimeTooLow ()
    {
      if (hasWorkingTime)
        return workTime - workplaces.Length * workTimeReducedPerWorker < 0;

      return false;
    }
    private bool IsOrderTooMuch () => hasWorkingTime && requrieGoods && hasOrder;

    public override bool IsSourceOf (GoodModel good) => false;

    public void AddWorkplace () => workplaces = workplaces.ForceAdd(WorkplaceModel.Create());

    public override List<string> GetProblems ()
    {
      var problems = base.GetProblems();
      CheckForGoodsProblems(problems);

      return problems;
    }

    private void CheckForGoodsProblems (List<string> problems)
    {
      if (!requrieGoods)
      {
        if (difficulties.Any(d => d.RequriedGoods.Length > 0))
          problems.Add("Unused requred goods in difficulty");
      }
    }
  }

  /// <summary>
  /// Per-difficulty tuning of one relic. Relic picks a single entry when it is set up.
  /// </summary>
  [Serializable]
  public class RelicDifficulty
  {
    public int difficulty = 1;
    /// <summary>
    /// Multiplies the base working time of the relic
    /// </summary>
    public float workingTimeRatio = 1;
    /// <summary>
    /// Multiplies the time to first effect and gets used in calculations to subsequent effects
    /// </summary>
    public float effectTimeToStartRatio = 1;
    public GoodsSetTable requriedGoods;
    public EffectModel[] workingEffects; // In dynamic effects adds on top of the current tier

    public GoodsSet[] RequriedGoods => requriedGoods.sets;
  }

  [Serializable]
  public class EffectsSet
  {
    public LabelModel label;
    public EffectsTable effects;
  }

  [Serializable]
  public class RewardStep
  {
    /// <summary>
    /// Delay after the previous tier becomes current (after placement for the first tier).
    /// Difficulty does not scale it.
    /// </summary>
    public float timeToStart;
    [Tooltip("Optional, guaranteed rewards")]
    public EffectModel[] rewards;
    [AllowedNull]
    [Tooltip("Optional, additional rewards")]
    public EffectsTable rewardsTable;
  }

  [Serializable]
  public class EffectStep
  {
    /// <summary>
    /// Delay before this tier applies, scaled by the difficulty's effectTimeToStartRatio.
    /// </summary>
    public float timeToStart;
    public string animation;
    public string corsairAnimationKey;
    [AllowedNull]
    public SoundRef effectSound;
    public EffectModel[] effect;
  }
}
