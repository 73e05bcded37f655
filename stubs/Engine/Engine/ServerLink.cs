// The engine stand-in's link to the game server stand-in: the server the PlayFab, Firebase and web
// stand-ins answer from, kept under the game's data folder.
using System;
using System.IO;
using Server;

namespace Engine
{
    public static class ServerLink
    {
        // The opened server, else one kept in <GAME_DATA_DIR or ~/.local/share/game>/server.
        public static GameServer Server
        {
            get
            {
                if (GameServer.Current == null)
                {
                    string folder = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    if (string.IsNullOrEmpty(folder))
                    {
                        folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                    }
                    GameServer.Open(Path.Combine(folder, "server"));
                }
                return GameServer.Current;
            }
        }
    }
}
