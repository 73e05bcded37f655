/*
 * Fills one attribute row of a UI panel with a localized name, an icon and a value text, and plays
 * the animator's Upgrade trigger when a gain is shown. Setup grows the value geometrically by
 * level and SetupTech grows it linearly. SetupCard runs Setup and then appends the tech bonus to
 * the same text.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AttributesCompoment : MonoBehaviour
{
    public TextMeshProUGUI  txtName;
    public TextMeshProUGUI  txtValue;
    public Image            imgIcon;
    public Animator         animator;

    /// <summary>
    /// Placeholders: {0} is the value, {1} its suffix, and {2} the gain shown while upgrading.
    /// </summary>
    string                  formatUpgrade   = "{0}{1} <color=green>+ {2}";
    string                  formatInfo      = "{0}{1}";
    string                  formatTech      = " <color=orange>(+{0}{1})</color>";
    
    public void Setup(AttributeData att, int level, bool upgrading = false)
    {
        float   value   = att.baseValue;
        float   grown   = att.Format.grownRate;
        string  suffix  = att.Format.suffix;
        // Growth is geometric from level 1, so a base of 10 with rate 1.1 at level 3 gives 10 *
        // 1.1^2 = 12.1.
        float   curVal  = value * Mathf.Pow(grown, level - 1);
        // Rounds through decimal to one place, with halves going away from zero, so 12.25 shows as
        // 12.3.
        curVal          = (float)Math.Round((decimal)curVal, 1, MidpointRounding.AwayFromZero);

        txtName.GetComponent<LocalizationTextMeshProUGUI>().PhraseName  = att.Format.phrase;
        imgIcon.sprite                                                  = att.Format.icon;
        // A rate within 0.0001 of 1 means no growth, so the row falls back to the plain value with
        // no animation.
        if (upgrading && Mathf.Abs(att.Format.grownRate - 1.0f) > 0.0001)
        {
            // The gain is this level's value times the growth part of the rate: 12.1 * 0.1 = 1.21,
            // shown as 1.2.
            float   delta   = curVal * (grown - 1.0f);
            delta           = (float)Math.Round((decimal)delta, 1, MidpointRounding.AwayFromZero);
            txtValue.text                                               = string.Format(formatUpgrade, curVal, suffix, delta);
            animator.SetTrigger("Upgrade");
        }
        else
        {
            txtValue.text                                               = string.Format(formatInfo, curVal, suffix);
        }
    }

    /// <summary>
    /// A card's row (as Setup) followed by what the player's tech of that row adds, in orange, when
    /// researched: a 2% tech at level 3 adds "(+6%)".
    /// </summary>
    public void SetupCard(AttributeData att, int level, TechModel tech, bool upgrading = false)
    {
        Setup(att, level, upgrading);
        // If any piece is missing, or the tech is at level 0 or below, Setup's text is left as it
        // is.
        if (tech == null || tech.Level <= 0 || tech.Asset.AttributeAsset == null || tech.Asset.AttributeAsset.attributes.Count == 0)
        {
            return;
        }
        // Only the first attribute of the tech asset is read.
        AttributeData techAtt = tech.Asset.AttributeAsset.attributes[0];
        float bonus = (float)Math.Round((decimal)(techAtt.baseValue * tech.Level), 1, MidpointRounding.AwayFromZero);
        txtValue.text += string.Format(formatTech, bonus, techAtt.Format.suffix);
    }

    /// <summary>
    /// A tech row: each tech level adds the base value once, so level 3 of a 2% tech shows 6%.
    /// Upgrading also shows the next level's gain, the base value, and plays Upgrade.
    /// </summary>
    public void SetupTech(AttributeData att, int level, bool upgrading = false)
    {
        float   value   = att.baseValue;
        string  suffix  = att.Format.suffix;
        float   curVal  = (float)Math.Round((decimal)(value * level), 1, MidpointRounding.AwayFromZero);

        txtName.GetComponent<LocalizationTextMeshProUGUI>().PhraseName  = att.Format.phrase;
        imgIcon.sprite                                                  = att.Format.icon;
        if (upgrading)
        {
            txtValue.text                                               = string.Format(formatUpgrade, curVal, suffix, value);
            animator.SetTrigger("Upgrade");
        }
        else
        {
            txtValue.text                                               = string.Format(formatInfo, curVal, suffix);
        }
    }
}
