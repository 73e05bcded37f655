/*
 * Shows one player resource as a counting number, and each bar registers itself by resId at Start
 * so that others can find it with Get. Setting Value stores the real amount and plays the Bounce
 * trigger. Update then moves the shown number toward that amount in shrinking steps, redrawing the
 * text as it goes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResourceBar : MonoBehaviour
{
    /// <summary>
    /// Shared by all bars, so a later bar with the same resId replaces the earlier entry.
    /// </summary>
    private static Dictionary<string, ResourceBar>      __allResBars;
    public      Image     imgBack;
    public      Image     imgIcon;

    protected   int         _curValue;
    protected   int         _realValue;
    protected   Animator    _animator;

    public      string      resId
    ;
    public      TextMeshProUGUI    txtValue;

    private static Dictionary<string, ResourceBar> AllResourceBars
    {
        get
        {
            if (null == __allResBars)
            {
                __allResBars    = new Dictionary<string, ResourceBar>();
            }

            return      __allResBars;
        }
    }

    public static   ResourceBar     Get(string barName)
    {
        if (AllResourceBars.ContainsKey(barName))
        {
            ResourceBar     bar     = __allResBars[barName];
            // Unity's null checks also treat a destroyed bar as null, so a bar that has been
            // removed is not returned.
            if (null != bar && null != bar.gameObject)
            {
                return      bar;
            }
        }
        return  null;
    }

    // Use this for initialization
    void    Awake()
    {
        _animator       = GetComponent<Animator>();
    }

    protected virtual void Start ()
    {
        // A bar is registered only once Start runs, so Get returns null before that.
        AllResourceBars[resId]  = this;
        RefreshValue();
        // Snapping the shown value here skips the count-up for the starting amount.
        _curValue               = _realValue;
        UpdateDisplay();
    }

    public      int     Value
    {
        set
        {
            _realValue      = value;
            Bounce();
        }
        get
        {
            return      _realValue;
        }
    }

    public      void    Bounce()
    {
        _animator.SetTrigger("Bounce");
    }

    public      void    RefreshValue()
    {
        if (KEYS.RESOURCE.DIAMOND == resId)
        {
            Value       = Player.Default.Diamond;
        }
        else if (KEYS.RESOURCE.GOLD == resId)
        {
            Value       = Player.Default.Gold;
        }
        else if (KEYS.RESOURCE.CROWN == resId)
        {
            Value       = Player.Default.Crown;
        }
        else if (KEYS.RESOURCE.GLORY == resId)
        {
            Value       = Player.Default.GloryPoint;
        }
        else
        {
            // Any resId other than the four listed shows the profile's experience.
            Value       = Player.Default.Profile.Exp;

        }
    }

    public      virtual     void     UpdateDisplay()
    {
        txtValue.text       = BRIVETO.Utility.Formatter.NumberToString(_curValue);
    }

    // Update is called once per frame
    void Update () {
        int     delta   = Mathf.Abs(_curValue - _realValue);
        if (delta > 0)
        {
            // Each step is the remaining gap divided by 16, 12, 8 or 4 depending on its size, and
            // the value snaps once the gap is 4 or less. Counting from 0 toward 500, the first
            // step is 62 and the next is 54.
            if (delta > 10000)
            {
                _curValue   += (_realValue - _curValue) / 16;
            }
            else if (delta > 1000)
            {
                _curValue   += (_realValue - _curValue) / 12;
            }
            else if (delta > 100)
            {
                _curValue   += (_realValue - _curValue) / 8;
            }
            else if (delta > 30)
            {
                _curValue   += (_realValue - _curValue) / 8;
            }
            else if (delta > 4)
            {
                _curValue   += (_realValue - _curValue) / 4;
            }
            else
            {
                _curValue   = _realValue;
            }
            UpdateDisplay();
        }
	}
    
}
