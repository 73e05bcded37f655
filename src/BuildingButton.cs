/*
 * Holds a building button's texts and Button for other scripts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingButton : MonoBehaviour
{
    public TextMeshProUGUI  txtValue;
    public TextMeshProUGUI  txtLabel;
    public Button           button;

    public TriggerButton    triggerButton
    {
        get
        {
            // Fetched on each access; null if absent.
            return GetComponent<TriggerButton>();
        }
    }
}
