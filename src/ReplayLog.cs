/*
 * Formats battle hero data as log text: one line per hero in a list, or a tab-indented block for
 * one hero model.
 */
using System.Collections.Generic;

public class ReplayLog
{
    public static string Log_LoadHero(List<CharData_Battle> heroes)
    {
        string log = string.Empty;
        for (int i = 0, iMax = heroes.Count; i < iMax; i++)
        {
            CharData_Battle charData = heroes[i];
            string log_One = $"Id: {charData._charId}, level: {charData._level}, amount: {charData._quantity}";
            log += log_One;
            // The separator goes only between entries, so there is no trailing newline, and an
            // empty list gives an empty string.
            if (i < iMax - 1)
            {
                log += "\n";
            }
        }

        return log;
    }

    public static string Log_HeroModel(HeroModel heroModel)
    {
        string log = string.Empty;
        log += "\tCharId: " + heroModel._charId + "\n";
        log += "\tLevel: " + heroModel._level + "\n";
        log += "\tHp: " + heroModel._hp + "\n";
        log += "\tShield: " + heroModel._shield + "\n";
        return log;
    }
}
