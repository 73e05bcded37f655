/*
 * A sprite kept as an asset, loaded by path: a card's icon ("CardIcons/CardIcon.<CardId>"), a
 * league's icon.
 */
using UnityEngine;

namespace BRIVETO.ReferenceValue
{
    public class SpriteAsset : ScriptableObject
    {
        public Sprite Value;
    }
}
