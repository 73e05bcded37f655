/*
 * Rarity tiers from lowest to highest; callers compare them with < and >.
 */
public enum CardRarity
{
    Common,
    Rare,
    Epic,
    Legendary
}
