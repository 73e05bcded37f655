/*
 * A character's data asset, at Heroes/Assets/<charId>: its card, the cells a unit takes in the
 * formation (_formUnit) and the army size it counts for (_charSize), its icon, the battle prefab
 * (_charRef: Character, Movement, Health, Skill and the AI; or Advisor, AdvisorAI and Skill) and
 * the graphic variants of each team, one picked by a random value from 0 to 1.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class CharacterAsset : SerializedScriptableObject
{
    public string _cardId;
    public int _formUnit = 1;
    public int _charSize = 1;
    public Sprite _icon;
    public GameObject _charRef;
    public List<GameObject> _graphicsBlue = new List<GameObject>();
    public List<GameObject> _graphicsRed = new List<GameObject>();

    public static CharacterAsset LoadCharacter(string charId)
    {
        string path = ResourceUtils.GetHeroAssetPath(charId);
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        return Resources.Load<CharacterAsset>(path);
    }

    public GameObject GenerateGraphicBlue(float randValue)
    {
        return Pick(_graphicsBlue, randValue);
    }

    public GameObject GenerateGraphicRed(float randValue)
    {
        return Pick(_graphicsRed, randValue);
    }

    /// <summary>
    /// 0 picks the first variant and values near 1 the last; a red list left empty uses the blue.
    /// </summary>
    private GameObject Pick(List<GameObject> graphics, float randValue)
    {
        if (graphics.Count == 0)
        {
            graphics = _graphicsBlue;
        }
        if (graphics.Count == 0)
        {
            return null;
        }
        int index = Mathf.Max(0, Mathf.Min((int)(randValue * graphics.Count), graphics.Count - 1));
        return graphics[index];
    }
}
