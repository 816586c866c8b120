/*
 * Map object model for a resource deposit. It holds the produced good, its grid size (1 by 1 by
 * default), its deposit type, its charges (default 10) and its prefab.
 */
using Rendania.MapObjects;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Map Objects/Resource Deposit")]
    public class ResourceDepositModel : SO
    {
        public GoodRef production;
        public Vector2Int size = Vector2Int.one;
        public DepositType type;
        public int charges = 10;
        public ResourceDeposit prefab;
    }
}
