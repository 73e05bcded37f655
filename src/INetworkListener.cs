/*
 * Told by Network when the connection comes back, is lost, or is slow.
 */
public interface INetworkListener
{
    void OnNetworkConnected();
    void OnNetworkDisconnected();
    void OnNetworkSlowed();
}
