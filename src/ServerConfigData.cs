/*
 * Server configuration entry holding a single on/off flag.
 */
using System;
using UnityEngine;

[Serializable]
public class ServerConfigData
{
    public bool Enable;
}
