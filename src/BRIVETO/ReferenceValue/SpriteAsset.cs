/*
 * A sprite kept as an asset, loaded by path where the code looks an icon up by id.
 */
using UnityEngine;

namespace BRIVETO.ReferenceValue
{
    public class SpriteAsset : ScriptableObject
    {
        public Sprite Value;
    }
}
