/*
 * Keeps a database manager reference for IManagerDisplay callers; setting any other manager type
 * throws on the cast.
 */
using UnityEngine;

public class DatabaseManagerDisplay : MonoBehaviour, IManagerDisplay
{
	[SerializeField]
	private DatabaseManager _databaseManager;

	public void SetManager(IManager manager)
	{
		_databaseManager = (DatabaseManager)manager;
	}

	public IManager GetManager()
	{
		return _databaseManager;
	}
}
