/*
 * The skirmishers of one side; their turns run as every class's do.
 */
public class SkirmisherClassAI : ClassAI
{
    public SkirmisherClassAI(AIManager aiManager, CharClass charClass, Team team) : base(aiManager, charClass, team)
    {
    }
}
