/*
 * Shows the terms popup and records agreement in PlayerPrefs under key_agreement; IsAgreement
 * reads that key, which stays 0 until the player agrees.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Popup_EULA : Popup
{
    private const string KEY_AGREEMENT = "key_agreement";

    [SerializeField] private Button _btnAgree;

    public static bool IsAgreement { get { return (PlayerPrefs.GetInt(KEY_AGREEMENT, 0) > 0); } }
    private System.Action _callback;
    public void Show(System.Action callback)
    {
        base.Show();
        _callback = callback;
    }


    public void OnAgreeToggle(bool isOn)
    {
        // Agree stays clickable only while the toggle is on.
        _btnAgree.interactable = isOn;
    }

    public void OnTermClick()
    {
        Application.OpenURL(Configs.URL_TERM);
    }

    public void OnPolicyClick()
    {
        Application.OpenURL(Configs.URL_POLICY);
    }

    public void OnAgreeClick()
    {
        PlayerPrefs.SetInt(KEY_AGREEMENT, 1);
        // Saves at once so the agreement persists even if the app stops before PlayerPrefs writes
        // on its own.
        PlayerPrefs.Save();

        if (_callback != null)
        {
            _callback();
        }

        this.Close();
    }
}
