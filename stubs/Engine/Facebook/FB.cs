// Stand-in for the Facebook SDK (Facebook.Unity): initialising succeeds on the next frame, app
// events are recorded in Engine.Analytics and printed, and login, with no Facebook to reach,
// answers cancelled on the next frame.
using System.Collections.Generic;
using Engine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = permissions;
        }

        // The token of the logged-in user; null while nobody is logged in.
        public static AccessToken CurrentAccessToken { get; }

        public string UserId { get; }
        public IEnumerable<string> Permissions { get; }
    }

    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
    }

    public static class FB
    {
        private const string Sdk = "Facebook";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            // CurrentAccessToken has no setter in this stub, so it stays null and IsLoggedIn is
            // always false, unlike the real SDK after a successful login.
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            MainThread.Post(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp()
        {
            Analytics.Record(Sdk, "ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Analytics.Record(Sdk, logEvent, valueToSum, parameters);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            MainThread.Post(() => callback?.Invoke(new LoginResult()));
        }

        private sealed class LoginResult : ILoginResult
        {
            public string Error { get { return null; } }
            public bool Cancelled { get { return true; } }
            public AccessToken AccessToken { get { return null; } }
        }
    }
}
