/*
 * The resources of one character kept as an asset. Its char id asset names the character, which
 * the army editor's id lists read.
 */
using BRIVETO.ReferenceValue;
using UnityEngine;

public class CharacterResourceAsset : ScriptableObject
{
    public StringAsset _charIdAsset;
}
