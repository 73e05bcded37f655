/*
 * Marks the settings block of a game event; users cast it to the event's own meta type.
 */
public interface IGameEventMeta
{
}
