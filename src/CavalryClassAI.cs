/*
 * The cavalry of one side; their turns run as every class's do.
 */
public class CavalryClassAI : ClassAI
{
    public CavalryClassAI(AIManager aiManager, CharClass charClass, Team team) : base(aiManager, charClass, team)
    {
    }
}
