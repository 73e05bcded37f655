// Stand-in for Odin's SerializedScriptableObject and SerializedMonoBehaviour: the engine stand-in
// loads their fields as it loads any other, so they add nothing of their own.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject
    {
    }

    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
