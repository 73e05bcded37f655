/*
 * What a projectile does when it reaches its end point without hitting anything.
 */
public enum FinishedAction
{
    NoAction,
    Explode
}
