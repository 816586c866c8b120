using System;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of buildings: construction, panels, production, storage, relics, the altar and the hearth (issue 13).
        static readonly (string path, Type[] components)[] GameBuildings =
        {
        };

        static readonly string[] GameBuildingsInactive = new string[0];
    }
}
