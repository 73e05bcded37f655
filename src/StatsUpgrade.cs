/*
 * One stat row of an upgrade screen: the value now and, in green, what the upgrade adds. A card
 * attribute grows by its rate each level, so base 10 at rate 1.1 shows 12.1 at level 3 and
 * "+1.2" for level 4 (the same rounding as the stat bars of AttributesCompoment).
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatsUpgrade : MonoBehaviour
{
    public Image imgIcon;
    public LocalizationTextMeshProUGUI txtName;
    public TextMeshProUGUI txtValue;
    public TextMeshProUGUI txtBonus;

    public void Setup(AttributeData att, int level)
    {
        float grown = att.Format.grownRate;
        float curVal = Round(att.baseValue * Mathf.Pow(grown, level - 1));
        float delta = Round(curVal * (grown - 1f));
        imgIcon.sprite = att.Format.icon;
        txtName.PhraseName = att.Format.phrase;
        Show(curVal + att.Format.suffix, delta + att.Format.suffix);
    }

    /// <summary>
    /// A plain number and its gain, e.g. the army size at a level up.
    /// </summary>
    public void Setup(int value, int bonus)
    {
        Show(value.ToString(), bonus.ToString());
    }

    private void Show(string value, string bonus)
    {
        txtValue.text = value;
        txtBonus.text = "<color=green>+" + bonus;
    }

    private static float Round(float value)
    {
        return (float)Math.Round((decimal)value, 1, MidpointRounding.AwayFromZero);
    }
}
