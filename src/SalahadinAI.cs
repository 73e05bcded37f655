/// <summary>
/// Uses TakedaAI's behaviour unchanged, adding nothing of its own.
/// </summary>
public class SalahadinAI : TakedaAI
{
}
