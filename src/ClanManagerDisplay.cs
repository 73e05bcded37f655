/*
 * Shows a clan manager read-only in the inspector and lets callers get or replace it through
 * IManagerDisplay.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ClanManagerDisplay : MonoBehaviour, IManagerDisplay
{
	[SerializeField]
	[HideLabel, ReadOnly]
	private ClanManager _clanManager;

	public IManager GetManager()
	{
		return _clanManager;
	}

	public void SetManager(IManager manager)
	{
		_clanManager = (ClanManager)manager;
	}
}
