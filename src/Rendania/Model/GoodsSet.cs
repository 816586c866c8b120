/*
 * Serializable group of good references; GoodsSetContainersExtension.ToGoods picks one of them by
 * index.
 */
using System;

namespace Rendania.Model
{
    [Serializable]
    public class GoodsSet
    {
        public GoodRef[] goods;
    }
}
