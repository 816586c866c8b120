/*
 * During loading, builds two lookups from the settings, both keyed by good name. One lists the
 * buildings that are sources of each good. The other lists the institutions whose recipes consume
 * that good. The queries only read these maps, and nothing in this class rebuilds them after
 * loading.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services
{
    public class StaticRecipesService : MetaService, IStaticRecipesService
    {
        /// <summary>
        /// The same instance is returned for every good that has no sinks.
        /// </summary>
        private readonly List<BuildingModel> emptyList = new List<BuildingModel>();
        private readonly Dictionary<string, List<BuildingModel>> goodsSourcesMap = new Dictionary<string, List<BuildingModel>>();
        private readonly Dictionary<string, List<BuildingModel>> institutionsSinks = new Dictionary<string, List<BuildingModel>>();

        protected override UniTask OnLoading()
        {
            MapGoodsSources();
            MapInstitutionsSinks();
            return base.OnLoading();
        }

        private void MapGoodsSources()
        {
            foreach (var good in Serviceable.Settings.Goods)
            {
                // Every configured good gets an entry, even an empty one; a duplicate good name
                // makes Add throw.
                goodsSourcesMap.Add(good.Name, new List<BuildingModel>());

                foreach (var building in Serviceable.Settings.Buildings)
                    if (building.IsSourceOf(good) && !goodsSourcesMap[good.Name].Contains(building))
                        goodsSourcesMap[good.Name].Add(building);
            }
        }

        private void MapInstitutionsSinks()
        {
            foreach (var building in Serviceable.Settings.Buildings)
            {
                if (building is not InstitutionModel institution)
                    continue;

                foreach (var recipe in institution.recipes)
                    MapInstitionRecipe(institution, recipe);
            }
        }

        private void MapInstitionRecipe(InstitutionModel institution, InstitutionRecipeModel recipe)
        {
            // Recipes that do not consume their goods never count as sinks.
            if (!recipe.isGoodConsumed)
                return;

            foreach (var goodRef in recipe.requiredGoods.goods)
            {
                if (!institutionsSinks.ContainsKey(goodRef.Name))
                    institutionsSinks.Add(goodRef.Name, new List<BuildingModel>());

                // There is no duplicate check here: an institution with two consuming recipes that
                // need the same good is listed twice.
                institutionsSinks[goodRef.Name].Add(institution);
            }
        }

        /// <summary>
        /// Unlike the sinks lookup, a name missing from the settings goods throws
        /// KeyNotFoundException.
        /// </summary>
        public List<BuildingModel> GetSourcesFor(string goodName) => goodsSourcesMap[goodName];

        public List<BuildingModel> GetInstitutionsSinksFor(string goodName)
        {
            if (!institutionsSinks.ContainsKey(goodName))
                return emptyList;
            return institutionsSinks[goodName];
        }
    }
}
