// Stand-in for Unity's UnityEngine.Networking namespace: src names it in a using but calls nothing
// in it, so only the type name is kept.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
