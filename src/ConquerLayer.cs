/*
 * Runs the conquest screen, where progress can be reset for one anchor or, when none are left, a
 * diamond price. OnAttachController caches the controller, the conquer manager and the anchor
 * resource, so it must run before RefreshUI or OnResetClick. RefreshUI renews the anchor count and
 * shows the total score and the matching cost. A confirmed reset keeps the loading effect shown
 * until the controller reports back.
 */
using BRIVETO.Toast;
using TMPro;
using UnityEngine;

public class ConquerLayer : Layer
{
    [SerializeField] private TextMeshProUGUI _txtTotalScore;
    [SerializeField] private TMProUGUIText _txtCost;

    [SerializeField] private GameObject _popupConquerRewardInfoRef;
    [SerializeField] private GameObject _popupConquerLeaderboardRef;
    [SerializeField] private GameObject _popupConquerInstructionRef;

    ConquerController _controller;
    ConquerManager _conquerManager;

    /// <summary>
    /// Shared by RefreshUI and OnResetClick to choose between anchor and diamond payment.
    /// </summary>
    RenewResource _anchorRes;

    protected override void OnAttachController(BaseController controller)
    {
        base.OnAttachController(controller);
        _controller = (ConquerController)controller;
        _conquerManager = DataManagement.Instance.ConquerManager;
        _anchorRes = Player.GetData<RenewResource>("RenewResource.Anchor");
    }

    public void RefreshUI()
    {
        // The resource is refreshed before its count is read, so the cost shown matches the latest
        // anchor value.
        _anchorRes.Refresh();
        int anchor = _anchorRes._value;

        _txtTotalScore.text = string.Empty + _conquerManager.TotalScore;

        // With at least one anchor the cost reads 1 with an anchor sprite; at zero it shows
        // _diamondCost with a diamond sprite, so 0 anchors and a cost of 50 shows 50 and the
        // diamond icon.
        if (anchor > 0)
        {
            _txtCost.Template = "{0} <sprite name=anchor>";
            _txtCost.text = "1";
        }
        else
        {
            _txtCost.Template = "{0} <sprite name=diamond>";
            _txtCost.text = string.Empty + _anchorRes._diamondCost;
        }
    }

    public void OnResetClick()
    {
        int anchor = _anchorRes._value;

        if (anchor > 0)
        {
            Popup_Confirm.ShowUsingAnchor(1, result => {
                if(result == PopupResult.CONFIRM)
                {
                    ResetConquer();
                }
            });
        }
        else
        {
            Popup_Confirm.ShowWithMissingAnchor(1, result => {
                if (result == PopupResult.CONFIRM)
                {
                    // Diamonds are checked only after the player confirms; a short balance gets a
                    // warning toast and no reset.
                    if (Player.Default.Diamond >= _anchorRes._diamondCost)
                    {
                        ResetConquer();
                    }
                    else
                    {
                        Toast.Warning("common.not_enough_diamond");
                    }
                }
            });
        }
    }

    public void OnCityClick()
    {
        _controller.BackScene();
    }

    void ResetConquer()
    {
        // The fade-out runs in the controller's completion callback, so the loading overlay stays
        // until the reset reports back.
        LoadingEffect.Default.FadeIn(null);
        _controller.ResetConquer(()=> {
            LoadingEffect.Default.FadeOut(null);
        });
    }

    public void ShowPopupConquerInfo()
    {
        Popup_VideoInfo popup = Instantiate(_popupConquerInstructionRef).GetComponent<Popup_VideoInfo>();
        popup.ShowPopup();
    }

    public void ShowPopupConuqerLeaderboard()
    {
        Popup popup = Instantiate(_popupConquerLeaderboardRef).GetComponent<Popup>();
        popup.Show();
    }

    public void ShowPopupConquerReward()
    {
        Popup_ConquerReward popup = Instantiate(_popupConquerRewardInfoRef).GetComponent<Popup_ConquerReward>();
        popup.Show();
    }
}
