/*
 * Decoration asset: prefab and effects given while it stands, plus optional hub tier data and
 * score. It has no profession, is not a production building and is never a source of goods.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Decoration")]
public class DecorationModel : BuildingModel {
	public Decoration prefab;
	public EffectModel[] activeEffects;

	[Header("Hub")]
	public bool hasDecorationTier;
	public DecorationTier tier;
	public int decorationScore;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => null;
	public override bool IsProductionBuilding => false;
	public override bool IsSourceOf(GoodModel good) => false;
}
}
