/*
 * Shows progress as an integer count out of max: percent 0.5 with max 30 reads "15/30".
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof (TMPro.TextMeshProUGUI))]
public class TextMeshProRunningNumber : MonoBehaviour {
    public float max = 0;
    private UnityEngine.UI.Slider targetSlider;

    public void SetPercent(float percent) {
        GetComponent<TMProUGUIText>().text = ((int) (percent*max)) + "/" + (int) max;
    }
}
