/*
 * Keeps the last awakened instance's Text in a static field so any code can write to it through
 * Show, which does nothing before then.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutomatorDebugText : MonoBehaviour
{
    private static Text defaultTxt;
    private void Awake()
    {
        defaultTxt = GetComponent<Text>();
    }

    public static void Show(string content)
    {
        if (defaultTxt != null)
        {
            defaultTxt.text = content;
        }
    }
}
