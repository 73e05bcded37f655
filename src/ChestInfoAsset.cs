/*
 * Inspector asset describing one chest's contents: league, gold amount and variance, card count
 * and distinct cards. For each rarity a ratio divides CardCount. The whole part of the result is
 * shown as guaranteed cards, and the fractional part as the chance of one more. These read-only
 * values are computed on every access from the stored fields.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.Utility;

public class ChestInfoAsset : SerializedScriptableObject
{
    [BoxGroup("Info/League"), HideLabel, HorizontalGroup("Info", LabelWidth = 50)]
    public int League;
    [BoxGroup("Info/League")]
    public bool Manual;

    /// <summary>
    /// Read-only in the Inspector. Rare is CardCount / RareRatio truncated toward zero, so
    /// CardCount 25 with RareRatio 10 gives 2.5 and therefore 2 guaranteed. A ratio of zero or
    /// below yields 0 instead of dividing.
    /// </summary>
    [ShowInInspector, HideLabel, SuffixLabel("Guaranted"), BoxGroup("Split/Rare"), HorizontalGroup("Split", LabelWidth = 50)]
    public int Rare
    {
        get
        {
            if (RareRatio > 0)
            {
                return (int)(CardCount / RareRatio);
            }
            else
            {
                return 0;
            }
        }
    }

    [BoxGroup("Split/Rare"), ShowInInspector, HideLabel, SuffixLabel("Chance")]
    public double RareChance
    {
        get
        {
            if (RareRatio > 0)
            {
                // The cast to double keeps the fraction, so with the same 25 and 10 the result is
                // 2.5 - 2 = 0.5.
                var value = (double)CardCount / RareRatio;
                return value - (int)value;
            }
            else
            {
                return 0d;
            }
        }
    }

    [BoxGroup("Split/Epic"), ShowInInspector, HideLabel, SuffixLabel("Guaranted")]
    public int Epic
    {
        get
        {
            if (EpicRatio > 0)
            {
                // Same rule as Rare: with the default ratio 100, a CardCount of 250 gives 2.
                return (int)(CardCount / EpicRatio);
            }
            else
            {
                return 0;
            }
        }
    }

    [BoxGroup("Split/Epic"), ShowInInspector, HideLabel, SuffixLabel("Chance")]
    public double EpicChance
    {
        get
        {
            if (EpicRatio > 0)
            {
                var value = (double)CardCount / EpicRatio;
                return value - (int)value;
            }
            else
            {
                return 0d;
            }
        }
    }

    [BoxGroup("Split/Legend"), ShowInInspector, HideLabel, SuffixLabel("Guaranted")]
    public int Legend
    {
        get
        {
            if (LegendRatio > 0)
            {
                // With the default ratio 4000, fewer than 4000 cards guarantee none, and only
                // LegendChance is non-zero.
                return (int)(CardCount / LegendRatio);
            }
            else
            {
                return 0;
            }
        }
    }

    [BoxGroup("Split/Legend"), ShowInInspector, HideLabel, SuffixLabel("Chance")]
    public double LegendChance
    {
        get
        {
            if (LegendRatio > 0)
            {
                var value = (double)CardCount / LegendRatio;
                return value - (int)value;
            }
            else
            {
                return 0d;
            }
        }
    }

    [BoxGroup("Info/Gold"), HideLabel, SuffixLabel("Gold")]
    public int Gold;

    [BoxGroup("Info/Gold"), HideLabel, SuffixLabel("Variant")]
    public int GoldVariant;

    [BoxGroup("Info/Card"), HideLabel, SuffixLabel("CardCount")]
    public int CardCount;

    [BoxGroup("Info/Card"), HideLabel, SuffixLabel("DifferentCard")]
    public int DifferentCard;

    /// <summary>
    /// Editable in the Inspector only while Manual is checked. Otherwise it is greyed out, and the
    /// stored value still drives the computed counts.
    /// </summary>
    [BoxGroup("Split/Rare"), HideLabel, SuffixLabel("Ratio"), EnableIf("Manual")]
    public double RareRatio = 10;

    [BoxGroup("Split/Epic"), HideLabel, SuffixLabel("Ratio"), EnableIf("Manual")]
    public double EpicRatio = 100;

    [BoxGroup("Split/Legend"), HideLabel, SuffixLabel("Ratio"), EnableIf("Manual")]
    public double LegendRatio = 4000;
}
