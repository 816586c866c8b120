/*
 * Holds the saved custom game layouts alongside a constant of six.
 */
using System.Collections.Generic;

namespace Rendania.Model.State.CustomGames
{
    public class CustomGamesState
    {
        public const int LayoutsAmount = 6;

        public List<CustomGameLayout> layouts = new List<CustomGameLayout>();
    }
}
