/*
 * None is the default and means no override of the skill's accuracy.
 */
public enum Accuracy
{
    None,
    Definite,
    Miss
}
