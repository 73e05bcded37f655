/// <summary>
/// An action whose whole work is done by a call to Run.
/// </summary>
public interface IRunnableAction
{
    void Run();
}
