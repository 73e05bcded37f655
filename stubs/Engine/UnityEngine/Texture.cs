// Stand-in for Unity's UnityEngine.Texture, Texture2D and Sprite: art has no pixels here, so these
// are blank named objects (the placeholders for missing art).
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }
}
