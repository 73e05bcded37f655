/*
 * Told when the network connection comes back, drops or slows down.
 */
public interface INetworkListener
{
    void OnNetworkConnected();
    void OnNetworkDisconnected();
    void OnNetworkSlowed();
}
