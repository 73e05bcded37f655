/*
 * Shows the player's key resource as value and max, refreshed every frame, plus a refill countdown
 * shown only while keys are below max.
 */
using TMPro;
using BRIVETO;
using BRIVETO.UI;
using BRIVETO.Utility;
using BRIVETO.PlayFab;
using UnityEngine;

public class KeyBar : ResourceBar
{
    [SerializeField]
	protected TextMeshProUGUI txtTime;
    
    /// <summary>
    /// Left empty so ResourceBar's own Start is not run; all display comes from Update.
    /// </summary>
    protected override void Start() { }

    private void Update()
    {
        UpdateValue();
    }

    private void UpdateValue()
    {
        var _keyResource = Player.GetData<RenewResource>("RenewResource.Key");
        var _txtTMProRichText = txtValue.GetComponent<TMProRichText>();
        
        if (_keyResource != null && _txtTMProRichText != null)
        {
            // Refresh is called before reading so the value and next date are current for this
            // frame.
            _keyResource.Refresh();
            _txtTMProRichText.texts = new string[] { string.Empty + _keyResource._value, string.Empty + _keyResource._max };
            if (_keyResource._value < _keyResource._max)
            {
                txtTime.gameObject.SetActive(true);
                // The time difference is divided by 1000 before formatting, so a gap of 90000
                // gives 90.
                txtTime.text = Formatter.TimeToString((_keyResource._nextDate - ServerTime.Now) / 1000d);
            }
            else
                txtTime.gameObject.SetActive(false);
        }
    }
}
