/*
 * Counts a remaining time down by frame delta and refreshes the fill image and label once per
 * second. Example: totalTime 60 and remainTime 45 give fillAmount 0.25.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIVETO.Utility;

public class TimeBar : MonoBehaviour
{
    public double totalTime;
    public double remainTime;

    public Text text;
    public Image imgBack;
    public Image imgFront;

    float _subTime;
    public float speed;

    public void Enable( double totalTime, double remainTime, float speed = 1 )
    {
        this.totalTime = totalTime;
        this.remainTime = remainTime;
        this.speed = speed;
    }

    void Update()
    {
        // Speed only switches counting on or off; the countdown always runs at real time. Because
        // _subTime starts at 0, the first counting frame refreshes at once, but Enable does not
        // reset it.
        if( speed > 0 )
        {
            _subTime -= Time.deltaTime;
            remainTime -= Time.deltaTime;
            if( _subTime < 0 )
            {
                _subTime = 1;
                imgFront.fillAmount = (float) ( 1 - remainTime/totalTime );
                text.text = Formatter.TimeToString( remainTime );
            }
        }
    }
}
