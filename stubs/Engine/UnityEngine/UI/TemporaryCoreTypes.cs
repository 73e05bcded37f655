// TEMPORARY stand-ins for Unity's Sprite, Material and Camera, only so the UI stand-in builds on its
// own branch; the core engine work owns these types. Delete this file when merging with it.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Camera : Behaviour
    {
    }
}
