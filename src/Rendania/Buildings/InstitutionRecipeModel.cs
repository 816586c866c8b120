/*
 * Recipe asset naming the need an institution serves, whether a good is consumed, and the goods
 * set the picked ingredient comes from.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Rendania/Recipe/Institution Recipe")]
public class InstitutionRecipeModel : RecipeModel, IPreviewableModel {
	public NeedModel servedNeed;
	public bool isGoodConsumed;
	public GoodsSet requiredGoods;

	Sprite IPreviewableModel.Icon => servedNeed?.presentation?.GetIcon();

	string NewName { get { return this.Name; } set { Rename(value); } }

	/// <summary>
	/// Institution recipes produce no good.
	/// </summary>
	public override string GetProducedGood() => null;
}
}
