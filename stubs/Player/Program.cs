// The start: loads the first scene of the build list (or the one named) and runs the typed commands of
// standard input, one a line (see Player).
using System;

namespace Engine
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Player player = new Player(Console.Out);
            player.Start(args.Length > 0 ? args[0] : null);
            player.RunScript(Console.In);
            return 0;
        }
    }
}
