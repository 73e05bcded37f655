/*
 * What a card's display knows of the card: its id, its level, and its character's type and class.
 */
public class CardDisplayModel
{
    public string id;
    public int level;
    public CharType charType;
    public CharClass charClass;
}
