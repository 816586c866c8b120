/*
 * Grants a randomly drawn bundle of goods and effects. OnApply first builds a RewardsPack, drawing
 * a count from each Vector2Int range and picking that many weighted entries. Grant then stores the
 * goods in main storage and applies each drawn effect with the same context. Finally it publishes
 * the pack, popup texts included, on the game blackboard.
 */
using Rendania.Buildings;
using Rendania.Services;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
  [CreateAssetMenu(menuName = "Rendania/Effects/Rewards Pack")]
  public class RewardsPackEffectModel : EffectModel
  {
    public EffectDrop[] effects = new EffectDrop[0];
    [Space(20)]
    public Vector2Int effectsAmount;
    
    public GoodRefWeight[] goods = new GoodRefWeight[0];
    [Space(20)]
    public Vector2Int goodsAmount;

    [Header("Popup Customization")]
    [SerializeField] private LocaText popupHeader;
    [SerializeField] private LocaText popupDesc;
    [SerializeField] private LocaText popupRewardsHeader;

    public override bool IsPerk => false;

    protected override void OnApply(EffectContextType contextType, int contextId) {
      Grant(GetRewards(), contextType, contextId);
    }

    private void Grant(RewardsPack pack, EffectContextType contextType, int contextId)
    {
      SO.StorageService.Main.Store(pack.goods);
      foreach (EffectModel effect in pack.effects) {
        // Drawn effects receive this effect's context type and id.
        effect.Apply(contextType, contextId);
      }
      SO.GameBlackboardService.OnRewardsPackGranted.OnNext(pack);
    }

    /// <summary>
    /// The popup texts are resolved to strings when the pack is built, so listeners get plain
    /// strings.
    /// </summary>
    private RewardsPack GetRewards() => new RewardsPack {
      goods = GetGoods(),
      effects = GetEffects(),
      popupHeader = popupHeader.Text,
      popupDesc = popupDesc.Text,
      popupRewardsHeader = popupRewardsHeader.Text,
    };

    /// <summary>
    /// An empty or null table gives an empty list without drawing a count.
    /// </summary>
    private List<Good> GetGoods() => goods == null || goods.Length == 0 ?
      new List<Good>() :
      goods.GetWeightedList(goodsAmount.Random(), IsUnlocked);

    private List<EffectModel> GetEffects() => effects == null || effects.Length == 0 ?
      new List<EffectModel>() :
      effects.GetWeightedList(effectsAmount.Random(), IsUnlocked);

    /// <summary>
    /// An effect is eligible only when its CanBeDrawn allows it. Goods have no such filter, so the
    /// overload below accepts every good.
    /// </summary>
    private bool IsUnlocked(EffectModel effect) => effect.CanBeDrawn();

    private bool IsUnlocked(Good good) => true;

    public override string GetAmountText() => null;
    protected override Sprite GetDefaultIcon() => overrideIcon;
    protected override Color GetTypeColor() => Settings.RewardColorRawGood;
    public override bool HasImpactOn(BuildingModel building) => false;
  }

  public class RewardsPack
  {
    public List<Good> goods;
    public List<EffectModel> effects;

    public string popupHeader;
    public string popupDesc;
    public string popupRewardsHeader;
  }
}
