/*
 * Master data that can be exported to the server: the object to serialize.
 */
public interface ISyncMasterdata
{
    object GetDataObject();
}
