/*
 * Assembles the embark bonus offer from unlocked meta content. Pickable buildings, effect rewards
 * and good rewards each get a cost drawn from their cost range, and goods also get their amount
 * scaled by meta perks. Caravans come from CaravanGenerator.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Meta;
using Rendania.Model.State;
using Rendania.WorldMap;

namespace Rendania.Services.Meta {
public class EmbarkBonusesGenerator : Serviceable {
	private readonly int seed;
	private readonly Random rng;

	public MetaState State => Serviceable.MetaStateService.State;

	public ContentState Content => State.content;

	public EmbarkBonusesGenerator(int seed) {
		this.seed = seed;
		rng = new Random(seed);
	}

	/// <summary>
	/// Initializer members run in written order, so cost draws from rng go to buildings, then
	/// effects, then goods; caravans use their own Random built from the same seed and are
	/// unaffected by how many draws came first.
	/// </summary>
	public EmbarkBonusesState Generate() => new EmbarkBonusesState {
		buildingsOptions = Content.buildings
									.Select(Serviceable.Settings.GetBuilding)
									.Where(b => b.canBePicked)
									.Select(b => CreateBuildingPickState(b))
									.ToList(),
		effectsOptions = Content.embarkEffectsMetaRewards
								.Select(mr => Serviceable.Settings.GetMetaReward(mr) as EmbarkEffectMetaRewardModel)
								.Select(CreatePickState)
								.ToList(),
		goodsOptions = Content.embarkGoodsMetaRewards
							  .Select(mr => Serviceable.Settings.GetMetaReward(mr) as EmbarkGoodMetaRewardModel)
							  .Select(CreatePickState)
							  .ToList(),
		caravans = new CaravanGenerator(seed, Serviceable.MetaPerksService.GetCaravansAmount()).Generate()
	};

	private ConditionPickState CreateBuildingPickState(BuildingModel model) =>
		new ConditionPickState {
			name = model.Name,
			cost = model.costRange.Random(rng)
		};

	private ConditionPickState CreatePickState(EmbarkEffectMetaRewardModel model) =>
		new ConditionPickState {
			name = model.effect.Name,
			cost = model.costRange.Random(rng)
		};

	private GoodPickState CreatePickState(EmbarkGoodMetaRewardModel model) =>
		new GoodPickState {
			name = model.good.Name,
			amount = Serviceable.MetaPerksService.GetEmbarkGoodsAmount(model.good.amount),
			cost = model.costRange.Random(rng)
		};
}
}
