/*
 * Shows the kicked screen: OnAwake reads a LoadingKickData from the bundle, sets the phrase names
 * for the info and button text, and the button runs the stored callback, which is a retry when the
 * data comes from LoadingController.
 */
using BRIVETO;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingKickedController : BaseController
{
    public LocalizationTextMeshProUGUI txtInfo;
    public LocalizationTextMeshProUGUI txtButton;
    LoadingKickData data;

    protected override void OnAwake(BundleData bundleData)
    {
        // The bundle's Object must be a LoadingKickData; any other type makes this cast throw.
        data = (LoadingKickData)bundleData.Object;
        txtInfo.PhraseName = data.infoPhrase;
        txtButton.PhraseName = data.buttonPhrase;
    }

    public void OnButtonClick()
    {
        if (data != null && data.buttonClickCallback != null)
            data.buttonClickCallback();
    }
}

public class LoadingKickData
{
    public string infoPhrase;
    public string buttonPhrase;
    public Action buttonClickCallback;
}
