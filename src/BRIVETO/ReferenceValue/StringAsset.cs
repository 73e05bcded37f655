/*
 * A string kept as an asset, so that several assets can share one value (a card's id, the char id
 * a card stands for).
 */
using UnityEngine;

namespace BRIVETO.ReferenceValue
{
    public class StringAsset : ScriptableObject
    {
        public string Value;
    }
}
