/*
 * Meta currency asset backed by a GoodModel, from which it takes its display name, description,
 * order and icon. metaValueRate and worldMapIcon are set on this asset itself.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Meta Currency")]
    public class MetaCurrencyModel : SO, IPreviewableModel
    {
        public GoodModel good;
        public int metaValueRate = 1;
        public Sprite worldMapIcon;

        public string DisplayName => good.displayName.Text;
        public string Description => good.Description;
        public int Order => good.order;
        public Sprite Icon => good?.icon;

        private string NewName
        {
            get => Name;
            set => Rename(value);
        }
    }
}
