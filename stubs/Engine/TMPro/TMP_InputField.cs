// Stand-in for TextMesh Pro's TMP_InputField: it works as the UI InputField stand-in does.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : InputField
    {
    }
}
