using System;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of villagers: professions, needs, housing, resolve and newcomers (issue 14).
        static readonly (string path, Type[] components)[] GameVillagers =
        {
        };

        static readonly string[] GameVillagersInactive = new string[0];
    }
}
