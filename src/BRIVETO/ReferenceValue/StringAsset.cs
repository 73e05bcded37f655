/*
 * A string kept as an asset, so that assets can point at a shared id (a card's or a character's)
 * instead of repeating it.
 */
using UnityEngine;

namespace BRIVETO.ReferenceValue
{
    public class StringAsset : ScriptableObject
    {
        public string Value;
    }
}
