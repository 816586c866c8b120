using System;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of effects, cornerstones, seasons, hostility, blight and rainpunk (issue 15).
        static readonly (string path, Type[] components)[] GameEffects =
        {
        };

        static readonly string[] GameEffectsInactive = new string[0];
    }
}
