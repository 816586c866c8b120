/*
 * Category asset for goods holding display order, icon, colour, a HUD visibility flag and a
 * localized description. Its icon serves as the preview icon.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Good Category")]
    public class GoodCategoryModel : LabelModel, IPreviewableModel
    {
        public int order;
        public Sprite icon;
        public Color color;
        public bool showOnHUD = true;
        public LocaText description;

        Sprite IPreviewableModel.Icon => icon;
    }
}
