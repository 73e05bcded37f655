// Stand-in for TextMesh Pro's TMP_Dropdown: it works as the UI Dropdown stand-in does.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Dropdown
    {
    }
}
