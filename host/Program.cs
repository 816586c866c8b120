using System;

namespace Rendania.Host
{
    /// The start: plays Unity's part for the game (see GameHost) and reads the player's lines from standard input.
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new GameHost(Console.Out);
            host.Boot();
            host.Run(Console.In, interactive: !Console.IsInputRedirected);
            return 0;
        }
    }
}
