// Stand-in for PlayFab's PlayFab.Samples.PlayFabClientInstanceAPI (src only names it in an alias).
namespace PlayFab.Samples
{
    public class PlayFabClientInstanceAPI
    {
    }
}
