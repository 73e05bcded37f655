/*
 * A troop's class. None is the class of generals and advisors; the troop classes follow in slot
 * order.
 */
public enum CharClass
{
    None,
    Inf,
    Skr,
    Cav
}
