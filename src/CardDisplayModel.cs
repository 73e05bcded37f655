/*
 * What a card display shows of one card; here only its id and whether it may be picked.
 */
using System;

[Serializable]
public class CardDisplayModel
{
    public string id;
    public bool canSelect = true;

    public static CardDisplayModel Create(string cardId)
    {
        return new CardDisplayModel() { id = cardId };
    }
}
