/*
 * Static Show writes to the Text of the last instance awakened; before any Awake it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutomatorDebugText : MonoBehaviour
{
	private static Text __defaultTxt;

	void Awake()
	{
		__defaultTxt = GetComponent<Text>();
	}

	public static void Show(string content)
	{
		if (__defaultTxt != null)
		{
			__defaultTxt.text = content;
		}
	}
}
