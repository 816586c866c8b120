/*
 * Holds global debug switches. Assertions and DeepLogs come from the controller's build data and
 * read false while the controller or its build is missing. The rest are plain settable toggles
 * that start false.
 */
using Rendania.Services;

namespace Rendania
{
    public class DebugModes : Serviceable
    {
        public static bool Assertions => Controller?.Build != null && Controller.Build.assertionsEnabled;
        public static bool DeepLogs => Controller?.Build != null && Controller.Build.deepLogs;

        /// <summary>
        /// These static toggles are shared by everything in the process, and nothing here resets
        /// them.
        /// </summary>
        public static bool NaturalResources { get; set; }
        public static bool Construction { get; set; }
        public static bool Orders { get; set; }
        public static bool Relics { get; set; }
        public static bool Goals { get; set; }
        public static bool Seasons { get; set; }
        public static bool Cornerstones { get; set; }
        public static bool Daily { get; set; }
        public static bool WorldMap { get; set; }
        public static bool IOException { get; set; }
        public static bool TwitchChatProblems { get; set; }
    }
}
