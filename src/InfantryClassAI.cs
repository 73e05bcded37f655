/*
 * The infantry of one side; their turns run as every class's do.
 */
public class InfantryClassAI : ClassAI
{
    public InfantryClassAI(AIManager aiManager, CharClass charClass, Team team) : base(aiManager, charClass, team)
    {
    }
}
