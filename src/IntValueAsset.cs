/*
 * Value asset holding a single integer, built on the empty BaseValueAsset.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.Utility;

public class IntValueAsset : BaseValueAsset
{
    public int Value;
}
