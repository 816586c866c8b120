/*
 * Search scopes: result, ingredient, or all, numbered 0 to 2.
 */
namespace Rendania.View.Popups.Recipes
{
    public enum SearchType { Result, Ingredient, All };
}
