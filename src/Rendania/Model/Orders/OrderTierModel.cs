/*
 * Tier asset with a pickable flag and a background sprite; it previews with no icon.
 */
using UnityEngine;

namespace Rendania.Model.Orders
{
    [CreateAssetMenu(menuName = "Order Tier")]
    public class OrderTierModel : SO, IPreviewableModel
    {
        public bool pickable = true;
        public Sprite toPickBG = default;

        Sprite IPreviewableModel.Icon => null;
    }
}
