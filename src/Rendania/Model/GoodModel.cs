/*
 * Asset describing one good: its visuals, category and tags, eating, burning and trading values,
 * and HUD flags. Description fills the localized description text with two generated lists, both
 * keyed by the asset Name. The first lists the buildings that StaticRecipesService reports as
 * sources of the good. The second lists the institutions it reports as sinks.
 */
using System.Collections.Generic;
using System.Text;
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Good")]
    public class GoodModel : SO, IPreviewableModel, IModel
    {
        public Sprite icon;
        public GameObject prefab;
        public GoodsPile pilePrefab;
        public GoodCategoryModel category;
        public ModelTag[] tags;
        public string consoleId;
        public LocaText displayName;
        public int order;
        public bool isActive = true;
        public bool isOnHUD = true;
        public bool showStorageAmount = true;
        public bool eatable;
        public float eatingFullness = 1;
        public bool canBeBurned;
        public float burningTime = 1f;
        public bool skipOnExport;
        public float tradingSellValue = 1f;
        public float tradingBuyValue = 1.5f;
        
        [SerializeField] LocaText description;

        Sprite IPreviewableModel.Icon => icon;
        bool IModel.IsActive => isActive;
        public string Description => GetFullDescription();

        const string LEFT_VERTICAL_GROUP = "Split/Left";
        const string STATS_BOX_GROUP = "Split/Left/Stats";
        const string GENERAL_SETTINGS_VERTICAL_GROUP = "Split/Left/General Settings/Split/Right";
        


        private bool NonActive => !isActive;
        
        string NewName
        {
            get => Name;
            set => Rename(value);
        }

        /// <summary>
        /// Produces a quoted, lowercased sprite tag followed by the localized name;
        /// Good.ToIconNameString uses this.
        /// </summary>
        public string GetNameWithIcon() => $"<sprite name=\"{Name.ToLower()}\"> {displayName.Text}";
        
        /// <summary>
        /// The sources list is the first format argument and the sinks list is the second.
        /// </summary>
        string GetFullDescription() => GetText(description.key, GetStaticSourcesList(), GetStaticSinksList());

        /// <summary>
        /// An empty result gives an empty string. Otherwise the names are separated by commas, with
        /// a period after the last one.
        /// </summary>
        string GetStaticSourcesList()
        {
            var sb = new StringBuilder();
            var sources = StaticRecipesService.GetSourcesFor(Name);
            for (var i = 0; i < sources.Count; i++) Append(sb, sources, i);

            return sb.ToString();
        }

        string GetStaticSinksList()
        {
            var sb = new StringBuilder();
            var sinks = StaticRecipesService.GetInstitutionsSinksFor(Name);
            for (var i = 0; i < sinks.Count; i++) Append(sb, sinks, i);

            return sb.ToString();
        }

        /// <summary>
        /// Example: with sources [A, B], index 0 appends "A, " and index 1 appends "B.", so the
        /// result is "A, B.".
        /// </summary>
        void Append(StringBuilder sb, List<BuildingModel> sources, int index)
        {
            sb.Append(sources[index].displayName.Text);
            if (index < sources.Count - 1)
                sb.Append(", ");
            else
                sb.Append('.');
        }

        /// <summary>
        /// Unquoted form of the sprite tag, matching Good.ToIconString.
        /// </summary>
        public string GetTextIcon() => $"<sprite name={Name.ToLower()}>";
    }
}
