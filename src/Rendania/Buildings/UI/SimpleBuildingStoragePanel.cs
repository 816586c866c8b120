/*
 * Lists the goods of a LockedGoodsCollection as GoodSlot entries and refreshes them every frame.
 * showLockedGoods chooses which of the collection's amounts is shown.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.View.HUD;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    public class SimpleBuildingStoragePanel : GameMB
    {
        [SerializeField] private List<GoodSlot> slots;
        [SerializeField] private bool showLockedGoods = true;

        private LockedGoodsCollection collection;

        public void SetUp(LockedGoodsCollection collection)
        {
            this.collection = collection;
            Update();
            SetActive(true);
        }

        private void Update()
        {
            UpdateSlots();
        }

        private void UpdateSlots()
        {
            var index = 0;
            foreach (var pair in collection.goods)
            {
                // Goods whose amount is 0 are skipped, so the shown slots stay packed from index 0
                // and HideRest hides the rest.
                if (GetAmount(pair.Key) > 0)
                {
                    this.GetOrCreate(slots, index++).SetUp(new Good(pair.Key, GetAmount(pair.Key)));
                }
            }

            this.HideRest(slots, index);
        }

        private int GetAmount(string good)
        {
            // true reads GetFullAmount and false reads GetAmount; the same choice decides both the
            // skip test and the shown count.
            return showLockedGoods
                ? collection.GetFullAmount(good)
                : collection.GetAmount(good);
        }

        #region Editor

        protected virtual void EditorSetUp()
        {
            EnsureArray(slots, out slots);
        }

        #endregion
    }
}
