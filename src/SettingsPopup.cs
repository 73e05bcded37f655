/*
 * A settings popup created from the resource cache, whose new-user button clears the default
 * player data and restarts from the first scene.
 */
using BRIVETO;
using BRIVETO.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsPopup : Popup
{
    [SerializeField]
    private Button          btnNewUser;

    [SerializeField]
    private Button          btnLogin;

    // Use this for initialization
    protected override void Start ()
    {
        base.Start();
        btnNewUser.onClick.AddListener(CreateNewUser);
    }

    public  static  void    ShowPopup()
    {
        // Created under the cache key "Popup.Settings" and shown at once.
        GameObject      settingGo       = ResourceCache.Create("Popup.Settings");
        SettingsPopup   popup           = settingGo.GetComponent<SettingsPopup>();
        popup.Show();
    }

    public  void    CreateNewUser()
    {
        Player.ClearDefaultData(true);
        // Build index 0 is the first scene in the build settings.
        SceneManager.LoadScene(0);
    }

    public  void    LoginOtherUser()
    {
        
    }
}
