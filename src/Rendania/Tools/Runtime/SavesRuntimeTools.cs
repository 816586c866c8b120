/*
 * Console commands that clear the current profile, delete all player prefs, or read the game
 * support code.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services;
using QFSW.QC;
using UnityEngine;

namespace Rendania.Tools.Runtime
{
    public class SavesRuntimeTools : Services.Serviceable
    {
        #region ClearDebugger
        [Command("saves.clear-all", "Clears the current profile.")]
        public static void ClearAll()
            => ProfilesService.ClearProfile(ProfilesService.Current).Forget();

        [Command("saves.clear-prefs", "Deletes all player prefs.")]
        public static void ClearPrefs()
            => PlayerPrefs.DeleteAll();

        [Command("saves.support-code", "Returns the game support code.")]
        public static string GetGameSupportCode()
            => MetaStateService.SavesSupport.gameSupportCode;

        #endregion
    }
}
