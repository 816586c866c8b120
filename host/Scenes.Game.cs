using System;
using Rendania.Controller;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        static readonly (string path, Type[] components)[] Game =
        {
            O("GameController", typeof(GameController)),
        };
    }
}
