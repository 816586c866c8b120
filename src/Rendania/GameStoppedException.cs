using System;

namespace Rendania
{
    // Thrown by game logic that awaits when the game was stopped under it.
    public class GameStoppedException : Exception
    {
        /// <summary>
        /// The message is fixed; callers can't attach details or an inner exception.
        /// </summary>
        public GameStoppedException() : base("Game was stopped")
        {
        }
    }
}
