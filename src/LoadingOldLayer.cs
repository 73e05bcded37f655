/*
 * Drives a loading screen view: a status text, a clamped progress bar, a localized info phrase,
 * and a new-user button that asks the controller to create a user and then reload the loading
 * scene.
 */
using BRIVETO;
using BRIVETO.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingOldLayer : Layer
{
    [SerializeField]
    private TextMeshProUGUI _txtLoading;
    [SerializeField]
    private ProgressBarUI _loadingProgress;
    [SerializeField]
    private LocalizationTextMeshPro _txtInfo;
    [SerializeField]
    private Button _btnCreateUser;

    public LoadingOldController LoadingController => (LoadingOldController) this._baseController;

    public string ProgressText
    {
        set
        {
            this._txtLoading.text = value;
        }
    }

    public void SetProgress(float value, float maxValue)
    {
        // A zero maximum becomes 1, so the value is used as the fraction directly; for example, 3
        // of 0 gives 3 and is then clamped to 1.
        if (maxValue == 0.0)
            maxValue = 1f;
        float percent = value / maxValue;
        if (percent < 0.0)
            percent = 0.0f;
        if (percent > 1.0)
            percent = 1f;
        this._loadingProgress.Percent = percent;
    }

    public void SetButtonsActive(bool value, bool enable = true)
    {
        this._btnCreateUser.gameObject.SetActive(value);
        // Visibility and clickability are set separately.
        this._btnCreateUser.enabled = enable;
    }

    public string InfoPhraseName
    {
        set => this._txtInfo.PhraseName = value;
    }

    public void OnButtonChangeUserClick() => InfoText.ShowMessage("Comming Soon!", new Vector2(0f, 100f));

    public void OnButtonNewUserClick()
    {
        // The button is hidden first so it can't be pressed again during creation.
        this.SetButtonsActive(false, true);
        this.LoadingController.CreateNewUser((Action) (() => this.LoadingController.LoadScene(SceneType.Loading)));
    }
}
