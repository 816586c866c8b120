/*
 * Map object model for an ore: its localized name and description, the good it refers to, and its
 * prefab.
 */
using Rendania.MapObjects;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Map Objects/Ore")]
    public class OreModel : SO
    {
        public LocaText displayName;
        [SerializeField] LocaText description;
        public GoodRef refGood;
        public Ore prefab;

        public string Description => description.Text;
    }
}
