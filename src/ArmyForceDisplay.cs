/*
 * Shows how much of the player's army force is left, as a fill and a percent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArmyForceDisplay : MonoBehaviour
{
    [SerializeField]
    private Image _fill;

    [SerializeField]
    private TextMeshProUGUI _txtValue;

    private float _value = 1f;

    /// <summary>
    /// The share left, from 0 to 1; 0.456 shows "46%".
    /// </summary>
    public float Value
    {
        get { return _value; }
        set
        {
            _value = Mathf.Clamp01(value);
            if (_fill != null)
            {
                _fill.fillAmount = _value;
            }
            if (_txtValue != null)
            {
                _txtValue.text = Mathf.FloorToInt(0.5f + _value * 100f) + "%";
            }
        }
    }
}
