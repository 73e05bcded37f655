/*
 * What a scene is opened with: one object that its controller reads in OnAwake, such as a
 * Bundle_StageInfo, a LoadingKickData or an array of arguments.
 */
public class BundleData
{
    public object Object { get; set; }

    public BundleData()
    {
    }

    public BundleData(object obj)
    {
        Object = obj;
    }
}
