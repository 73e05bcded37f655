/*
 * Casualty counts for each unit group, each field read from the JSON header of the same name.
 */
using BRIVETO.Json;

public class CasualtiesData
{
    [JsonHeader("Inf")] public int Inf;
    [JsonHeader("Skr")] public int Skr;
    [JsonHeader("Cav")] public int Cav;
    [JsonHeader("Merc")] public int Merc;
    [JsonHeader("General")] public int General;  
}
