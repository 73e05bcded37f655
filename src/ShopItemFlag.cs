/*
 * What a shop item gives, which picks the view of a daily item.
 */
public enum ShopItemFlag
{
    Resource,
    Card,
    Chest
}
