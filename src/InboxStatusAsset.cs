/*
 * Holds one sprite per status; any status other than Read or Done gets the Unread sprite.
 */
using UnityEngine;

[System.Serializable]
public class InboxStatusAsset : ScriptableObject 
{
	[SerializeField] private Sprite _unread;
	[SerializeField] private Sprite _read;
	[SerializeField] private Sprite _done;
	
	public Sprite GetStatusSprite(InboxStatus status)
	{
		switch (status)
		{
			case InboxStatus.Done: return _done;
			case InboxStatus.Read: return _read;
		}
		return _unread;
	}
}
