/// <summary>
/// Two outcomes, win or lose; an unset value reads as Win.
/// </summary>
public enum ResultStatus
{
    Win,
    Lose
}
