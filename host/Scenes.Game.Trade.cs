using System;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of trade, orders, reputation and the game's end (issue 16).
        static readonly (string path, Type[] components)[] GameTrade =
        {
        };

        static readonly string[] GameTradeInactive = new string[0];
    }
}
