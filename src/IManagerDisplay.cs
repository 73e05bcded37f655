/*
 * A scene component holding one manager.
 */
public interface IManagerDisplay
{
    IManager GetManager();
    void SetManager(IManager manager);
}
