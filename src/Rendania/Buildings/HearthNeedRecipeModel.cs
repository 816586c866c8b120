/*
 * Asset for a served need, whether a good is consumed, and one required good; its preview icon
 * comes from the need's presentation.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Rendania/Recipe/Institution Recipe")]
public class HearthNeedRecipeModel : SO, IPreviewableModel {
	public NeedModel servedNeed;
	public bool isGoodConsumed;
	public GoodRef requiredGood;

	Sprite IPreviewableModel.Icon => servedNeed?.presentation?.GetIcon();

	string NewName { get { return this.Name; } set { Rename(value); } }
}
}
