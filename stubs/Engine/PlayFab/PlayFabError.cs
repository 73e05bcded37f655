// Stand-in for PlayFab's PlayFabError and PlayFabErrorCode.
using System;

namespace PlayFab
{
    /// <summary>
    /// Far fewer codes than PlayFab's; From maps any other name to Unknown.
    /// </summary>
    public enum PlayFabErrorCode
    {
        Unknown,
        InvalidParams,
        AccountNotFound,
        InvalidUsernameOrPassword,
        UsernameNotAvailable,
        NotAuthenticated,
        CharacterNotFound,
        CloudScriptNotFound
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        internal static PlayFabError From(Server.ServerException e)
        {
            PlayFabErrorCode code;
            if (!Enum.TryParse(e.Code, out code))
            {
                code = PlayFabErrorCode.Unknown;
            }
            return new PlayFabError { Error = code, ErrorMessage = e.Message };
        }
    }
}
