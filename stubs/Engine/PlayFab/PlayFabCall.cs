// Stand-in plumbing for PlayFab's HTTP calls: a request is answered by the game server stand-in on a
// later frame, then its result or error callback runs there.
using System;
using Server;

namespace PlayFab
{
    internal static class PlayFabCall
    {
        public static void Send<TResult>(Func<GameServer, TResult> request, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Engine.MainThread.Post(() =>
            {
                TResult result;
                try
                {
                    result = request(Engine.ServerLink.Server);
                }
                catch (ServerException e)
                {
                    errorCallback?.Invoke(PlayFabError.From(e));
                    return;
                }
                resultCallback?.Invoke(result);
            });
        }
    }
}
