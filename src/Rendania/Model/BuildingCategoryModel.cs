/*
 * Label asset for a building category, with a sort order and a flag for the HUD.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Building Category")]
    public class BuildingCategoryModel : LabelModel
    {
        public int order;
        public bool isOnHUD = true;
    }
}
