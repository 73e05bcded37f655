/*
 * Shows the player's level, glory points and experience progress, and steps the player through one
 * level-up popup per level gained. UpdateDisplay starts a coroutine whenever the profile level is
 * ahead of _curLevel. The coroutine asks the server for each next level's rewards and shows the
 * popup. It advances _curLevel only when that popup closes.
 */
using DG.Tweening;
using PlayFab.ClientModels;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelHud : ResourceBar
{
    public TextMeshProUGUI txtLevel;
    public TextMeshProUGUI txtGloryPoint;
    public TextMeshProUGUI txtExp;
    public Slider slider;
    public Image imgSlider;
    public int _curLevel = 1;
    public GameObject popupLevelUpRef;
    bool _showingPopup = false;

    /// <summary>
    /// _curLevel is the level the HUD has already shown popups up to. It is clamped to at least 1.
    /// Without a loaded profile (the balance loop's battles log no player in) the bar stays blank.
    /// </summary>
    protected override void Start()
    {
        if (Player.Default.Profile == null)
        {
            return;
        }
        _curLevel = Player.Default.Profile.Level;
        if (_curLevel < 1)
        {
            _curLevel = 1;
        }
        base.Start();
    }

    public override void UpdateDisplay()
   	{
        var profile = Player.Default.Profile;

   		txtLevel.text = profile.Level.ToString();

   		if (txtExp != null) {
			// _curValue is the base bar's current amount, shown against the experience needed for
			// this level.
			txtExp.SetText (_curValue + "/" + profile.ExpReqired);
		}

        if(txtGloryPoint != null)
        {
            txtGloryPoint.text = profile.GloryPoint.ToString();
        }

   		if (slider != null) {
			// The slider and the image get the same fraction, e.g. 30 of 120 exp gives 0.25.
			slider.value = (float)_curValue / (float)profile.ExpReqired;
		}

		if (imgSlider != null) {
			imgSlider.fillAmount = (float)_curValue / (float)profile.ExpReqired;
		}

        if(_curLevel < profile.Level && !_showingPopup)
        {
            StartCoroutine(ShowPopupLevelUp());
        }
	}

    IEnumerator ShowPopupLevelUp()
    {
        // Example: with the HUD at 3 and the profile at 5, it sends the level 4 command and waits
        // for its popup to close, then sends level 5.
        var reachCurLvl = _curLevel >= Player.Default.Profile.Level;
        while (!reachCurLvl)
        {
            // _showingPopup stays true from sending the command until the popup's close callback,
            // so only one request or popup is active at a time; meanwhile the loop polls every 0.3
            // s.
            if (!_showingPopup)
            {
                CloudScriptCommand cmd = new CloudScriptCommand()
                {
                    CommandKey = CMD.PACKAGE.LEVEL_UP,
                    Parameters = new Dictionary<string, string>()
                {
                    { "Level" , (_curLevel + 1) + string.Empty}
                },
                    CallBack = (result) =>
                    {
                        var json = new JsonReader(result);
                        json = json.Get("Data");
                        var listRw = new List<RewardItemData>();
                        for (int i = 0; i < json.Count; i++)
                        {
                            listRw.Add(json.Deserialize<RewardItemData>(i));
                        }
                        Popup_Levelup.Show(() => {
                            _showingPopup = false;
                            // _curLevel advances only after the player closes the popup, which
                            // lets the loop request the next level.
                            _curLevel++;
                        }, listRw, _curLevel + 1);
                    }
                };
                _showingPopup = true;
                PlayFabClient.PushCommand(cmd);
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
            }
            reachCurLvl = _curLevel >= Player.Default.Profile.Level;
        }
    }

}
