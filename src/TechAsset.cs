/*
 * Describes one research tech: its id ("Tech.Inf.MeleeAttack"), the attribute kind it raises, its
 * icon, name and description phrases, and the attribute rows (value per level) it adds.
 * ResearchItemsAsset lists them by category.
 */
using UnityEngine;

public class TechAsset : ScriptableObject
{
    public string Id;
    public TechType Type;
    public Sprite Icon;
    public string ItemName;
    public string Description;
    public CardAtributeAsset AttributeAsset;
}
