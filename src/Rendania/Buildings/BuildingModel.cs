/*
 * Base asset data shared by every kind of building: description, placement rules, construction
 * cost and speed, removal rules and meta flags. Each subclass supplies its prefab, its profession,
 * whether it produces goods, and which goods it is a source of. When a footprint is present, it
 * decides which fields of the building's rectangle are blocked and how fields move with rotation.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
    public abstract class BuildingModel : SO, IMapObjectModel
    {
        [Header("Description")]
        public LocaText displayName;
        public LocaText description;
        public Sprite icon;
        public BuildingCategoryModel category;
        public BuildingTagModel[] tags = new BuildingTagModel[0];
        public bool showDebugName;

        [Header("Placing")]
        public Vector2Int size;
        public FootprintMap footprint;
        public FieldType[] allowedTerrains;
        public bool canRotate = true;
        public bool movable = true;
        public bool traversable;
        public bool hasCustomPlacingSound;

        [Header("Construction")]
        public GoodRef[] requiredGoods = new GoodRef[0];
        public float constructionPerSec;
        public GoodRef movingCost;

        [Header("Removal")]
        public bool destroyable = true;
        public bool destroyableByEffects = true;
        public bool canBeRuined = true;
        public bool showPopupToDestroy = true;
        public bool refundMaterials = true;
        public float baseRefundRate = 1f;

        [Header("Meta")]
        public bool isActive = true;
        public bool initiallyEssential;
        public bool canBePicked;
        public Vector2Int costRange;

        public abstract Building Prefab { get; }
        public abstract ProfessionModel Profession { get; }
        public abstract bool IsProductionBuilding { get; }
        public abstract bool IsSourceOf(GoodModel good);

        public virtual string Description => description.Text;
        public virtual string ListDescription => Description;

        /// <summary>
        /// Construction is needed only with a positive build rate and only while the construction
        /// debug mode is off.
        /// </summary>
        public bool RequiresConstruction => constructionPerSec > 0f && !DebugModes.Construction;

        /// <summary>
        /// A footprint with no fields counts as none; then every field of the rectangle is blocked
        /// and fields are not transformed.
        /// </summary>
        bool HasFootprint => footprint != null && footprint.fields != null && footprint.fields.Length > 0;

        // fields marked as None in the footprint are left free (e.g. corners of round buildings)
        public bool BlocksField(int x, int y, int rotation) =>
            !HasFootprint || footprint.Get(x, y, rotation) != FieldType.None;

        /// <summary>
        /// Without a footprint, the field is returned as given and rotation is ignored.
        /// </summary>
        public Vector2Int TransformField(int x, int y, int rotation) =>
            HasFootprint ? footprint.TransformField(x, y, rotation) : new Vector2Int(x, y);

        /// <summary>
        /// Odd rotations swap width and depth: a 2x3 building is 3x2 at rotation 1 or 3 and stays
        /// 2x3 at rotation 0 or 2.
        /// </summary>
        public Vector2Int GetSize(int rotation) => rotation % 2 == 1 ? new Vector2Int(size.y, size.x) : size;

        public bool CanBePlacedOn(FieldType type) => allowedTerrains.Contains(type);
    }
}
