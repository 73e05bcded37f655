/*
 * Empty ScriptableObject base that value assets such as IntValueAsset derive from.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.Utility;

public class BaseValueAsset : ScriptableObject
{

}
