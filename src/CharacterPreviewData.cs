/*
 * ArmyPreview's record of one preview unit: its full char id, its uid, team and side, the node it
 * takes in the formation and the object that shows it.
 */
using Formation;

public class CharacterPreviewData
{
    public string CharId { get; set; }

    public int CharUid { get; set; }

    public Team Team { get; set; }

    public BattleSide Side { get; set; }

    public Node Node { get; set; }

    public CharacterPreview Preview { get; set; }

    /// <summary>
    /// Puts the unit's object on the world position its node was given.
    /// </summary>
    public void UpdatePosition()
    {
        if (Preview != null && Node != null)
        {
            Preview.transform.position = Node.Position3;
        }
    }
}
