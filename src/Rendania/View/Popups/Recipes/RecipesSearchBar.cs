/*
 * Builds the recipes popup's search results as a map from good name to matching recipes and passes
 * it to the owner's callback on every Refresh, which runs after each change to query text, search
 * type, category or the show-all toggle. For each good that passes the category and name filters,
 * recipes of existing workshops and workshop constructions come first, their models recorded in
 * constructedCache; then recipes of workshop types missing from that cache are added, limited to
 * unlocked types unless show-all is on. The search type decides whether a recipe matches by its
 * produced good, its ingredients, or either.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.Popups.Recipes
{
    public class RecipesSearchBar : GameMB
    {
        [SerializeField] private TMP_InputField inputField;
        [SerializeField] private TMP_Dropdown typeDropdown;
        [SerializeField] private ToggleButton allToggle;
        [SerializeField] private Button clearButton;
        private string query;
        private bool showAll;
        private SearchType type;
        private GoodCategoryModel currentCategory;
        /// <summary>
        /// Workshop models seen among existing workshops during the current query; cleared at the
        /// start of each GetQuery so the unbuilt pass skips these types.
        /// </summary>
        private HashSet<WorkshopModel> constructedCache = new();

        private Action<Dictionary<string, List<RecipeData>>> resultCallback;

        private IEnumerable<Workshop> Workshops => GameMB.BuildingsService.Workshops.Values;

        private void Start()
        {
            PrepareDropdown();
            PrepareForInput();
            StartButtons();
        }

        private void OnEnable()
        {
            // Selects the input field after one yield bound to the destroy token, not inside
            // OnEnable itself.
            SeelectInputField().Forget();
        }

        private void OnDisable()
        {
            // Clears the UI selection so the field does not keep focus while the bar is disabled.
            EventSystem.current.SetSelectedGameObject(null);
        }

        private async UniTask SeelectInputField()
        {
            await Tasks.Yield(GetDestroyToken());
            inputField.Select();
        }

        private void StartButtons()
        {
            clearButton.AddCallback(OnClearButtonClicked);
        }

        private void PrepareDropdown()
        {
            // Only two options exist, so the dropdown yields indexes 0 and 1, which OnTypeChanged
            // casts straight to SearchType; their order must match the enum.
            typeDropdown.options = new List<TMP_Dropdown.OptionData>
            {
                new(GetText("GameUI_RecipesPopup_SearchType_Result")),
                new(GetText("GameUI_RecipesPopup_SearchType_Ingredient")),
            };
        }

        private void PrepareForInput()
        {
            inputField.onEndEdit.AddListener(OnInputChanged);
            typeDropdown.onValueChanged.AddListener(OnTypeChanged);
            allToggle.SetUp(false, OnAllToggleClicked);
        }

        public void SetUp(Action<Dictionary<string, List<RecipeData>>> resultCallback)
        {
            this.resultCallback = resultCallback;
            Refresh();
        }

        public void SetCategory(GoodCategoryModel category)
        {
            currentCategory = category;
            Refresh();
        }

        private void OnTypeChanged(int index)
        {
            // Skips a second refresh when the dropdown reports the type already active, as happens
            // during SearchGood.
            if ((int) type == index)
            {
                return;
            }

            type = (SearchType) index;
            Refresh();
        }

        // this method is executed on true input change, so it doesn't refresh the all workshop state until we make another input change event
        private void OnInputChanged(string text)
        {
            // Comparison uses lower case, so typing "Wood" after "wood" runs no new query.
            if (query == text.ToLower()) return;

            ExecuteNewQuerry(text);
        }

        private void ExecuteNewQuerry(string text)
        {
            query = text.ToLower();
            Refresh();
        }

        public void Refresh()
        {
            resultCallback(GetQuery());
        }

        private Dictionary<string, List<RecipeData>> GetQuery()
        {
            switch (type)
            {
                case SearchType.Result: return GetResultQuery();
                case SearchType.Ingredient: return GetIngredientsQuery();
                case SearchType.All: return GetAllQuery();
                default: throw new NotImplementedException(type.ToString());
            }
        }

        private Dictionary<string, List<RecipeData>> GetResultQuery()
        {
            return GetQuery(IsProducing);
        }

        private Dictionary<string, List<RecipeData>> GetIngredientsQuery()
        {
            return GetQuery(HasIngredient);
        }

        private Dictionary<string, List<RecipeData>> GetAllQuery()
        {
            return GetQuery(IsProducingOrHasIngredient);
        }

        private Dictionary<string, List<RecipeData>> GetQuery(
            Func<WorkshopRecipeModel, GoodModel, bool> check)
        {
            Dictionary<string, List<RecipeData>> result = new();

            // Cleared per query because the existing workshops may differ between refreshes.
            constructedCache.Clear();

            // Existing workshops are scanned before unbuilt types for each good, so the cache is
            // filled before AddUnconstructedWorkshops reads it.
            foreach (GoodModel good in MB.Settings.Goods.Where(Match))
            {
                AddConstructedWorkshops(check, result, good);
                AddUnconstructedWorkshops(check, result, good);
            }
            
            return result;
        }

        private void AddConstructedWorkshops(Func<WorkshopRecipeModel, GoodModel, bool> check,
            Dictionary<string, List<RecipeData>> result, GoodModel good)
        {
            foreach (Workshop workshop in GetAllWorkshops())
            {
                if (!constructedCache.Contains(workshop.model))
                {
                    constructedCache.Add(workshop.model);
                }

                foreach (var recipe in workshop.state.recipes)
                {
                    // Each recipe state names its model, which is resolved through settings before
                    // the check.
                    var model = MB.Settings.GetWorkshopRecipe(recipe.model);
                    if (!check(model, good))
                    {
                        continue;
                    }

                    // Keys are created on first match, so a good with no matching recipe is absent
                    // from the result rather than mapped to an empty list; a workshop with several
                    // matching recipes adds one entry per recipe.
                    if (!result.ContainsKey(good.Name))
                    {
                        result.Add(good.Name, new List<RecipeData>());
                    }

                    result[good.Name].Add(new RecipeData(workshop, model, recipe));
                }
            }
        }

        private IEnumerable<Workshop> GetAllWorkshops()
        {
            // Constructions that are Workshops are appended after the Workshops values.
            return Workshops.Concat(GameMB.BuildingsService.Constructions.Values.OfType<Workshop>());
        }

        private void AddUnconstructedWorkshops(Func<WorkshopRecipeModel, GoodModel, bool> check,
            Dictionary<string, List<RecipeData>> result, GoodModel good)
        {
            foreach (WorkshopModel workshop in MB.Settings.workshops)
            {
                // Types already present in the world are skipped, so their recipes are not listed
                // a second time without state.
                if (constructedCache.Contains(workshop))
                {
                    continue;
                }

                if (!IsUnlocked(workshop))
                {
                    continue;
                }
                
                // Recipes for an unbuilt type come from the recipes service by workshop name and
                // carry no live state.
                foreach (string recipeName in GameMB.RecipesService.GetRecipesFor(workshop.Name))
                {
                    var model = MB.Settings.GetWorkshopRecipe(recipeName);
                    if (!check(model, good))
                    {
                        continue;
                    }

                    if (!result.ContainsKey(good.Name))
                    {
                        result.Add(good.Name, new List<RecipeData>());
                    }

                    result[good.Name].Add(new RecipeData(workshop, model));
                }
            }
        }

        private bool IsUnlocked(BuildingModel building)
        {
            // With show-all on, locked workshop types also appear.
            return showAll || GameContentService.IsUnlocked(building);
        }

        private bool IsProducingOrHasIngredient(WorkshopRecipeModel model, GoodModel good)
        {
            return IsProducing(model, good) || HasIngredient(model, good);
        }

        private bool IsProducing(WorkshopRecipeModel model, GoodModel good)
        {
            return model.producedGood.good == good;
        }

        private bool HasIngredient(WorkshopRecipeModel model, GoodModel good)
        {
            // A recipe matches when any alternative in any of its required sets is the good.
            return model.requiredGoods.Any(set => set.goods.Any(gRef => gRef.good == good));
        }

        private bool Match(GoodModel good)
        {
            return CategoryMatch(good) && NameMatch(good.displayName.Text);
        }

        private bool CategoryMatch(GoodModel good)
        {
            return currentCategory == null || good.category == currentCategory;
        }

        private bool NameMatch(string displayName)
        {
            // When query.IsNone() holds, every good passes; otherwise either string containing the
            // other counts, ignoring case, e.g. query "plank" matches "Planks" and query "wooden
            // planks" also matches "Planks".
            if (query.IsNone()) return true;

            return ContainsOrdinal(displayName, query) || ContainsOrdinal(query, displayName);
        }

        private bool ContainsOrdinal(string source, string toCheck)
        {
            // A null source makes the lifted comparison false, so a good without display text
            // fails that half of the match.
            return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void OnAllToggleClicked(bool showAll)
        {
            this.showAll = showAll;

            Refresh();
        }

        public void SearchGood(string name, SearchType type)
        {
            // type is set before the dropdown value, so the dropdown's change callback sees no
            // change and only ExecuteNewQuerry refreshes.
            this.type = type;
            typeDropdown.value = (int) type;
            inputField.text = name;
            ExecuteNewQuerry(name);
        }

        public SearchType GetSearchType()
        {
            return type;
        }

        private void OnClearButtonClicked()
        {
            // Keeps the current search type; even when the query is already empty this refreshes,
            // since ExecuteNewQuerry does no equality check.
            SearchGood("", this.type);
        }

        public void ResetInput()
        {
            showAll = false;
            currentCategory = null;
            // The toggle is set up again with false so its display matches the reset showAll.
            allToggle.SetUp(showAll, OnAllToggleClicked);
            SearchGood("", SearchType.Result);
        }

        private void Test(string value)
        {
            inputField.text = value;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(typeDropdown, out typeDropdown, "TypeDropdown");
            this.EnsureComponent(inputField, out inputField, "InputField");
            this.EnsureComponent(clearButton, out clearButton, "InputField/ClearButton");
            this.EnsureComponent(allToggle, out allToggle, "AllToggle");
        }
    }
}
