/*
 * The card of a shop offer: Setup shows the offered card (its display data in Data, its icon and
 * level as CardDisplay draws them).
 */
public class CardDisplay_Shop : CardDisplay
{
    public void Setup(ShopItemModel model)
    {
        Setup(model._itemId);
    }
}
