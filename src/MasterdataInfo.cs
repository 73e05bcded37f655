/*
 * Version entry for one master data file, mapped from the short JSON keys Req, Date and Type.
 */
using System;
using BRIVETO.Json;
using UnityEngine;

[Serializable]
public class MasterdataInfo
{
    public string Id;
    [JsonHeader("Req")]
    public bool Required;
    [JsonHeader("Date")]
    public double LastModifiedDate;
    [JsonHeader("Type")]
    public string DataType;
}
