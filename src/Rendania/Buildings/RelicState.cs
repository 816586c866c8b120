/*
 * Saved progress of one relic. The constructor sizes the goods and worker arrays and rolls every
 * random reward name at creation, so the rolled rewards stay fixed across saving and loading. Tier
 * indices and the picked reward set use -1 for "none yet".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Orders;
using Newtonsoft.Json;

namespace Rendania.Buildings
{
  [Serializable]
  public class RelicState : ProductionBuildingState
  {
    public bool seen;
    public int continuousTicks;
    public float nextDynamicEffectChange;
    public float nextDynamicRewardChange;
    public float workProgress;
    public bool hasGrantedRewards;
    public bool investigationStarted;
    public bool investigationFinished;
    public int[] pickedGoods;
    public int[] workers;
    public List<string>[] rewardsSets;
    public List<string>[] rewardsTiers;
    public OrderState order;
    public LockedGoodsCollection rewards;

    /// <summary>
    /// -1 means no tier reached or no set picked. Relic checks for values below 0 before reading
    /// the matching tier.
    /// </summary>
    public int currentDynamicEffect = -1;
    public int currentDynamicReward = -1;
    public int pickedRewardsSet = -1;

    [JsonConstructor]
    RelicState () { }

    public RelicState (RelicModel model, int id, int rotation, Good[] requiredGoods, int relicRequriedGoods)
      : base(model, id, rotation, requiredGoods)
    {
      // One entry per required goods set, holding the index of the good chosen within that set.
      pickedGoods = new int[relicRequriedGoods];
      // One worker id per workplace. A value of 0 means the slot is empty.
      workers = new int[model.workplaces.Length];

      if (model.rewardsSets.Length != 0)
        CreateEffectsSets(model);

      if (model.hasDynamicRewards)
        CreateDynamicRewards(model);
    }

    private void CreateEffectsSets (RelicModel model)
    {
      rewardsSets = new List<string>[model.rewardsSets.Length];

      for (int i = 0; i < model.rewardsSets.Length; i++)
        rewardsSets[i] = model.rewardsSets[i].effects.GetRandomNames(RNG.SystemRNG);
    }

    private void CreateDynamicRewards (RelicModel model)
    {
      rewardsTiers = new List<string>[model.rewardsTiers.Length];

      for (int i = 0; i < model.rewardsTiers.Length; i++)
        rewardsTiers[i] = CreateRewardsTierFor(model.rewardsTiers[i]);
    }

    private List<string> CreateRewardsTierFor (RewardStep tier)
    {
      // Guaranteed rewards come first, followed by names drawn at random from the optional table.
      var rewards = tier.rewards.Select(r => r.Name);

      if (tier.rewardsTable != null)
        rewards = rewards.Concat(tier.rewardsTable.GetRandomNames(RNG.SystemRNG));

      return rewards.ToList();
    }
  }
}
