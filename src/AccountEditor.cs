/*
 * Editor utility that reads and rewrites the cached login name and tutorial-skip flag stored in
 * BRIVETO.DataCache, and can reload the current scene. All members share the "PlayFab.Username"
 * and "PlayFab.SkipTutorial" keys. The two Reset methods clear the username, set the flag and then
 * reload the active scene by name.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 에디터에서 계정을 핸들링할수 있는 유틸리티
/// </summary>
public class AccountEditor : MonoBehaviour
{
    public string OverrideLoginCode;

    [ShowInInspector]
    public string LoginId
    {
        get
        {
            return BRIVETO.DataCache.DataCache.GetString("PlayFab.Username", string.Empty);
        }
    }

    [ShowInInspector]
    public bool SkipTutorial {
        get
        {
            // Any stored value above zero reads as true, and an absent key falls back to 0, so it
            // reads as false.
            return BRIVETO.DataCache.DataCache.GetInt("PlayFab.SkipTutorial", 0) > 0;
        }
        set
        {
            BRIVETO.DataCache.DataCache.SetInt("PlayFab.SkipTutorial", value ? 1 : 0);
        }
    }

    [Button(ButtonSizes.Large)]
    public void ResetAccount()
    {
        // Writes only the username and does not reload the scene, unlike the two methods below.
        BRIVETO.DataCache.DataCache.SetString("PlayFab.Username", OverrideLoginCode);
    }

    public void ResetWithoutTutorial()
    {
        BRIVETO.DataCache.DataCache.SetInt("PlayFab.SkipTutorial", 1);
        BRIVETO.DataCache.DataCache.SetString("PlayFab.Username", string.Empty);

        ResetScene();
    }

    public void ResetWithTutorial()
    {
        BRIVETO.DataCache.DataCache.SetInt("PlayFab.SkipTutorial", 0);
        BRIVETO.DataCache.DataCache.SetString("PlayFab.Username", string.Empty);

        ResetScene();
    }

    void ResetScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
