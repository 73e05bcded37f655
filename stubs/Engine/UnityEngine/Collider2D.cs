// Stand-in for Unity's 2D colliders: there is no physics here; they can be turned on and off.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }
}
