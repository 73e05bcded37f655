/*
 * Wraps a replay manager for IManagerDisplay, with a typed read-only property for direct access;
 * SetManager throws on any other manager type.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ReplayManagerDisplay : MonoBehaviour, IManagerDisplay
{
	[SerializeField]
	[HideLabel]
	private ReplayManager _replayManager;
	public ReplayManager ReplayManager { get { return _replayManager; } }

	public IManager GetManager()
	{
		return _replayManager;
	}

	public void SetManager(IManager manager)
	{
		_replayManager = (ReplayManager)manager;
	}
}
