/*
 * Holds a rarity's level bar and card back sprites, text color and phrase. It loads a rarity asset
 * by name from a default or given folder.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class RarityInfoAsset : SerializedScriptableObject 
{
    [HorizontalGroup("Split", LabelWidth = 60)]
    [PreviewField(ObjectFieldAlignment.Left)]public Sprite LevelBar;
    
    [HorizontalGroup("Split")]
    [PreviewField(ObjectFieldAlignment.Left)]public Sprite CardBack; 
    
    [ColorPalette("Card Pallete")]
    public Color TextColor;
    public string Phrase;

    const string defaultPath = "RarityAsset/";

    public static RarityInfoAsset LoadAsset(string name, string overridePath = null)
    {
        // overridePath is joined straight to name, so it needs its own trailing slash. For
        // example, "Alt/" with "Rare" loads "Alt/Rare", but "Alt" loads "AltRare". A null or empty
        // override keeps "RarityAsset/".
        string path = defaultPath;
        if(!string.IsNullOrEmpty(overridePath))
        {
            path = overridePath;
        }
        
        return Resources.Load<RarityInfoAsset>(path + name);
    }
}
