/*
 * One of the player's attack decks as the deck selection shows it: its number (1 for
 * "Army.Attack.1"), its id and its army.
 */
public class DeckModel
{
    public int _deckNumber;
    public string _deckId;
    public ArmyData_Server _armyData;

    public DeckModel(int deckNumber, string deckId, ArmyData_Server armyData)
    {
        _deckNumber = deckNumber;
        _deckId = deckId;
        _armyData = armyData;
    }
}
