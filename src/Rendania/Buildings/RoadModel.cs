/*
 * Road asset: roads have no profession, are not production buildings, and are never a source of
 * any good.
 */
using Rendania.MapObjects;
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu(menuName = "Building/Road")]
    public class RoadModel : BuildingModel
    {
        const string RoadCategory = "Road";

        public int level;
        public float modificator = 1.5f;
        public uint pathTag = 1;

        public Road prefab;
        public GameObject iconGenerationPrefab;
        public SoundRef placedSound;
        public Vector2Int texturePosition;
        public override Building Prefab => prefab;
        public override Model.ProfessionModel Profession => null;
        public override bool IsProductionBuilding => false;

        public override bool IsSourceOf(Model.GoodModel good)
        {
            return false;
        }
    }
}
