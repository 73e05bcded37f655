// TEMPORARY stand-ins for Unity's Camera, only so the UI stand-in builds on its
// own branch; the core engine work owns these types. Delete this file when merging with it.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
