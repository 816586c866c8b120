using System;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of the game's menu, wiki, tutorial, audio, reports and debug tools (issue 17).
        static readonly (string path, Type[] components)[] GameMenus =
        {
        };

        static readonly string[] GameMenusInactive = new string[0];
    }
}
