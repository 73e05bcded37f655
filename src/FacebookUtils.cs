using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FacebookUtils
{
	static InitDelegate _initDelegate;
	static HideUnityDelegate _hideUnityDelegate;
	static FacebookDelegate<ILoginResult> _loginDelegate;

	public static void Initialize()
	{
		if (!FB.IsInitialized)
		{
			if (_initDelegate == null)
				_initDelegate = new InitDelegate(OnInitComplete);

			InitDelegate initDelegate = _initDelegate;
            if(_hideUnityDelegate == null)
				_hideUnityDelegate = new HideUnityDelegate(OnHideUnity);

			HideUnityDelegate hideUnityDelegate = _hideUnityDelegate;
			FB.Init(initDelegate, hideUnityDelegate);
		}
		else
		{
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
	}

	public static void Login()
	{
		List<string> permissionList = new List<string> { "public_profile", "email" };
		if (_loginDelegate == null)
			_loginDelegate = new FacebookDelegate<ILoginResult>(AuthCallback);

		FacebookDelegate<ILoginResult> loginDelegate = _loginDelegate;
		FB.LogInWithReadPermissions(permissionList, loginDelegate);
	}

	private static void OnInitComplete()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}

        Log_ActiveApp();
	}

	private static void OnHideUnity(bool isGameShown)
	{
#if UNITY_EDITOR
		if (isGameShown)
        {
			UnityEditor.EditorApplication.isPaused = false;
		}
        else
        {
			UnityEditor.EditorApplication.isPaused = true;
		}
#endif
	}
	
	private static void AuthCallback(ILoginResult result)
	{
		if (FB.IsLoggedIn)
		{
			// AccessToken class will have session details
			var aToken = AccessToken.CurrentAccessToken;

			// Print current access token's User ID
			Debug.Log(aToken.UserId);

			// Print current access token's granted permissions
			foreach (string perm in aToken.Permissions)
			{
				Debug.Log(perm);
			}
		}
		else
		{
			// Nope, user canceled || did not fully authorize

			Debug.Log("User cancelled login");
		}
	}

    public static void Log_ActiveApp()
    {
        FB.LogAppEvent(AppEventName.ActivatedApp);
    }
}
