/*
 * Recipe grade asset: its icon, frame icon and localized description.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Recipes/Recipe Grade")]
    public class RecipeGradeModel : SO
    {
        public Sprite icon;
        public Sprite frameIcon;
        public LocaText description;
    }
}
