// Stand-in for Unity's UnityEngine.UI.VerticalLayoutGroup (nothing is laid out).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
    }
}
