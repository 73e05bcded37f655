/*
 * How many units of one character id a side lost in a battle.
 */
[System.Serializable]
public class CasualtyModel
{
    public string CharId;
    public int Quantity;

    public CasualtyModel()
    {
    }

    public CasualtyModel(string charId, int quantity)
    {
        CharId = charId;
        Quantity = quantity;
    }
}
