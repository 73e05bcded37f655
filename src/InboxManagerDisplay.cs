/*
 * Shows an inbox manager read-only in the inspector and lets callers get or swap it through
 * IManagerDisplay.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class InboxManagerDisplay : MonoBehaviour, IManagerDisplay
{
	[SerializeField]
	[HideLabel, ReadOnly]
	private InboxManager _manager;

	public IManager GetManager()
	{
		return _manager;
	}

	public void SetManager(IManager manager)
	{
		_manager = (InboxManager)manager;
	}
}
