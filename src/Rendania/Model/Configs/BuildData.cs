/*
 * Build asset that stores the build type, target platform, debug switches and debug data, and
 * derives from them the version suffix, output folder and app name. Markers and path parts are
 * chosen by separate precedence chains, so the same flags can give different answers in each. Load
 * reads the asset named Build from a Resources folder.
 */
using System.IO;
using Rendania.Controller.Generator;
using Rendania.Model.Orders;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Build")]
    public class BuildData : SO
    {
        /// <summary>
        /// Asset location that matches the "Build" name Load passes to Resources.Load.
        /// </summary>
        const string path = "Assets/Resources/Build.asset";

        [Header("Build")]
        public bool   autoRun     = true;
        public string buildPath   = "";

        [Header("Platform")]
        public BuildType     type;
        public BuildPlatform platform;
        public bool          isPlatformEnabled;
        public bool          isExperimental;
        public bool          isDemo;

        /// <summary>
        /// Hidden in the inspector but still serialized; GetVersion appends the build type marker
        /// to it.
        /// </summary>
        [HideInInspector] [SerializeField] string version = "Early Access v0.13.0";

        [Header("Debug Options")]
        public bool assertionsEnabled   = true;
        public bool deepLogs            = true;
        public bool hideMissingTextsMarkup;
        public bool unlockAll           = true;
        public bool skipIntro;
        public bool skipTutorial;
        public Tutorial.Model.TutorialPhase debugTutorialPhase;

        [Header("Debug Data")]
        public int debugSeed;
        public long debugDailyTime;
        public MapData debugMap;
        public WorldMap.BiomeModel debugBiom;
        public string debugLanguage = "en";
        public DifficultyModel debugDifficulty;
        public TextAsset debugInitialGlade;
        public OrderDifficulty debugOrdersDifficulty = OrderDifficulty.Easy;
        public OrderModel[] debugOrders;
        public EffectModel[] debugSeasonalEffects;
        public ConditionalSeasonalEffectModel[] debugConditionalSeasonalEffects;
        public ModifierModel[] debugModifiers = new ModifierModel[0];
        public ChallangeModifierModel[] debugDailyModifiers = new ChallangeModifierModel[0];
        public MetaCurrencyRef[] debugMetaCurrency;

        [Header("Recording")]
        public bool recordingAnims;

        /// <summary>
        /// True for either debug build type.
        /// </summary>
        public bool InternalDebug => type is BuildType.LocalDebug or BuildType.RemoteDebug;

        /// <summary>
        /// Experimental takes precedence over everything, then internal debug, then demo. The demo
        /// marker starts with a space so it reads apart from the version, while the single-letter
        /// markers are attached directly. For example, an experimental demo yields "E".
        /// </summary>
        public string GetBuildTypeMarker() {
            if (isExperimental) {
                return "E";
            }

            return InternalDebug
                ? "D"
                : isDemo
                    ? " Demo"
                    : "R";
        }

        public string GetVersion() => version + GetBuildTypeMarker();

        /// <summary>
        /// The order here differs from GetBuildTypeMarker: demo comes first, so an experimental
        /// demo gets the marker "E" but the folder "Demo".
        /// </summary>
        public string GetBuildTypePathPart() => isDemo
            ? "Demo"
            : isExperimental
                ? "Experimental"
                : InternalDebug
                    ? "Dev"
                    : "Release";

        public string GetBuildTargetPathPart()
        {
            // Any platform without a case here throws NotImplementedException, so each new
            // BuildPlatform value needs a matching case.
            return platform switch
                   {
                       BuildPlatform.Clean => "Clean",
                       BuildPlatform.Steam => "Steam",
                       BuildPlatform.GOG   => "GOG",
                       BuildPlatform.Epic  => "Epic",
                       _                   => throw new System.NotImplementedException(platform.ToString())
                   };
        }

        public string GetAppName() => HasSeparateExperimentalApp() ? GetExperimentalAppName() : GetDefaultAppName();
        public string GetDefaultAppName() => "Against the Storm";
        public string GetExperimentalAppName() => "Against the Storm - Experimental";
        /// <summary>
        /// Only experimental builds for the Epic platform use the separate experimental app name;
        /// every other combination uses the default name.
        /// </summary>
        public bool HasSeparateExperimentalApp() => isExperimental && platform == BuildPlatform.Epic;

        /// <summary>
        /// Nests the platform folder and then the build type folder under buildPath; for example, a
        /// Steam release build goes to buildPath/Steam/Release.
        /// </summary>
        public string GetFullBuildPath() => Path.Combine(buildPath, GetBuildTargetPathPart(), GetBuildTypePathPart());

        public static BuildData Load() => Resources.Load<BuildData>("Build");
    }
}
