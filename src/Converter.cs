/*
 * Prices things in diamonds. A duration in milliseconds is priced by a rounded-up power curve of
 * its hours. A gold amount is priced by linear interpolation between matching entries of the gold
 * and gem step tables.
 */
using System;
using System.Linq;
using UnityEngine;

public static class Converter
{
    private static readonly float[] GOLD_STEP = {0, 10, 100, 1000, 10000, 100000, 1000000};

    private static readonly float[] GEM_STEP = {0, 3.4f, 8.5f, 60, 500, 4500, 45000};

    public static int TimeToDiamond(double milisec)
    {
        return TimeToDiamond((long) milisec);
    }

    public static int TimeToDiamond(long milisec)
    {
        if (milisec <= 0) return 0;
        var hour = milisec / 3600000f;
        var dia = 25.18375f * Mathf.Pow(hour, 0.7513f);
        // Rounds any fractional result up. For example, one hour gives 25.18375, which becomes 26.
        if (dia > Mathf.Floor(dia)) dia++;
        return (int) dia;
    }

    public static int GoldToDiamond(int qty)
    {
        var i = 0;
        while (qty > GOLD_STEP[i])
        {
            i++;
            if (i >= GOLD_STEP.Length) break;
        }

        // Zero or less costs nothing, and above 1000000 the price stays at 45000.
        if (i == 0 || i >= GOLD_STEP.Length)
            return Mathf.CeilToInt(GEM_STEP[Mathf.Min(i, GEM_STEP.Length - 1)]);
        // Interpolates inside the bracket GOLD_STEP[i-1] to GOLD_STEP[i]. For example, qty 50
        // gives i = 2, so (50 - 10) / 90 * (8.5 - 3.4) + 3.4 = 5.67, which rounds up to 6.
        var a = qty - GOLD_STEP[i - 1];
        a /= GOLD_STEP[i] - GOLD_STEP[i - 1];
        a *= GEM_STEP[i] - GEM_STEP[i - 1];
        return Mathf.CeilToInt(a + GEM_STEP[i - 1]);
    }
}
