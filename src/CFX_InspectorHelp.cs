/*
 * Holds inspector help text and a lock flag; the Unlock context-menu item clears the lock.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour 
{
	public bool Locked = false;
	public string Title;
	public string HelpText;
	public int MsgType = 0;
	
	//Unlock via script component options
	[ContextMenu("Unlock editing")]
	void Unlock() 
	{
		Locked = false;
	}
}
