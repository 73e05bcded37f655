/*
 * UI countdown bar: Enable sets the total and remaining seconds, and Update subtracts frame time
 * and redraws the fill and text about once a second.
 */
using BRIVETO.Utility;
using UnityEngine.UI;
using UnityEngine;

public class TimeBar : MonoBehaviour
{
    public double totalTime;
    public double remainTime;
    public Text text;
    public Image imgBack;
    public Image imgFront;

    private float _subTime;
    public float speed;

    public void Enable(double totalTime, double remainTime, float speed = 1)
    {
        this.totalTime = totalTime;
        this.remainTime = remainTime;
        this.speed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        // speed is only checked for being positive; it does not scale the countdown.
        if (speed > 0)
        {
            _subTime -= Time.deltaTime;
            remainTime -= Time.deltaTime;
            // _subTime starts at zero, so the first frame redraws at once. Example: a total of 60
            // with 45 remaining gives a fill of 0.25.
            if (_subTime < 0)
            {
                _subTime = 1.0f;
                imgFront.fillAmount = (float)(1 - (remainTime / totalTime));
                text.text = Formatter.TimeToString(remainTime);
            }
        }
    }
}
