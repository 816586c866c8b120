/*
 * Asset for an institution: profession, workplaces, need recipes, effects gated by worker counts,
 * blight cysts and per-ingredient storage space. Its description lists each recipe's need, marking
 * free ones, followed by the active effects after a text prefix. CanServe and CanUse answer from
 * hash sets built on first call, so changes to the recipes after that call are not reflected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Institution")]
public class InstitutionModel : UpgradableBuildingModel {
	private const string CategoryInstitution = "Institution";

	public ProfessionModel profession;
	public Institution prefab;
	public WorkplaceModel[] workplaces;
	public InstitutionRecipeModel[] recipes;
	public InstitutionEffectModel[] activeEffects;

	public int cystsAmount = 3;
	public int maxSpacePerIngredient = 4;

	HashSet<NeedModel> needsCache;
	HashSet<GoodModel> goodsCache;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => false;
	public override string Description => GetFullDescription();
	public override string ListDescription => GetFullDescription();
	string GetFullDescription () => GetText(description.key, GetProductionList());
	public override bool IsSourceOf (GoodModel good) => false;

	string GetProductionList () {
		StringBuilder sb = new();
		AppendNeedsRecipes(sb);
		AppendActiveEffects(sb);
		return sb.ToString();
	}

	void AppendNeedsRecipes (StringBuilder sb) {
		for (int i = 0; i < recipes.Length; i++) {
			Append(recipes[i], sb);
			// The separator goes between items only, never after the last.
			if (i < recipes.Length - 1) {
				sb.Append(", ");
			}
		}
	}

	void AppendActiveEffects (StringBuilder sb) {
		// With no active effects, nothing is appended, not even the separator.
		if (activeEffects.Length == 0) {
			return;
		}
		sb.Append(". ");
		sb.Append(GetText("Building_Institutions_ActiveEffectsDescriptionPrefix"));
		sb.Append(" ");
		for (int i = 0; i < activeEffects.Length; i++) {
			sb.Append(activeEffects[i].effect.DisplayName);
			if (i < activeEffects.Length - 1) {
				sb.Append(", ");
			}
		}
	}

	void Append (InstitutionRecipeModel recipe, StringBuilder sb) {
		// Each need name starts with a space; free recipes get a localized suffix.
		sb.Append(" " + recipe.servedNeed.DisplayName);
		if (!recipe.isGoodConsumed) {
			sb.Append(GetText("Building_Institutions_FreeRecipeDescriptionSuffix"));
		}
	}

	public bool CanServe (NeedModel need) {
		// Duplicate needs across recipes collapse into one entry.
		needsCache ??= new(recipes.Select(r => r.servedNeed).Distinct());
		return needsCache.Contains(need);
	}

	public bool CanUse (GoodModel good) {
		// Collects goods from every recipe, including free ones.
		goodsCache ??= new(recipes.SelectMany(r => r.requiredGoods.goods.Select(g => g.good)));
		return goodsCache.Contains(good);
	}

	public void AddWorkplace () {
		workplaces = workplaces.ForceAdd(WorkplaceModel.Create());
	}
}
[System.Serializable]
public class InstitutionEffectModel {
	public EffectModel effect;
	/// <summary>
	/// Minimum worker count tied to this effect.
	/// </summary>
	public int minWorkers = 1;

	public string Name => effect.Name;
}
}
