/*
 * Serializable wrapper around an array of goods sets. It starts empty.
 */
using System;

namespace Rendania.Model
{
    [Serializable]
    public class GoodsSetTable
    {
        public GoodsSet[] sets = new GoodsSet[0];
    }
}
