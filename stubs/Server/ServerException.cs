// The game server stand-in: a refused request, named by its PlayFab error code.
using System;

namespace Server
{
    public class ServerException : Exception
    {
        public ServerException(string code, string message) : base(message)
        {
            Code = code;
        }

        // A PlayFabErrorCode name, e.g. "AccountNotFound".
        public string Code { get; private set; }
    }
}
