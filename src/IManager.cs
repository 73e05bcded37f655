/*
 * Marks the game's data managers, so that a scene object can hold any of them.
 */
public interface IManager
{
}
