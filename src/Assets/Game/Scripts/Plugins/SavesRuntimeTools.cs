using Cysharp.Threading.Tasks;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Tools.Runtime
{
    public class SavesRuntimeTools : Services.Serviceable
    {
        #region ClearDebugger
        public static void ClearAll()
            => ProfilesService.ClearProfile(ProfilesService.Current).Forget();

        public static void ClearPrefs()
            => PlayerPrefs.DeleteAll();

        public static string GetGameSupportCode()
            => MetaStateService.SavesSupport.gameSupportCode;

        #endregion
    }
}
