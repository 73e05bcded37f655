/*
 * Wraps a shop manager for IManagerDisplay, with a typed property that can also replace it without
 * the cast.
 */
using UnityEngine;

public class ShopManagerDisplay : MonoBehaviour, IManagerDisplay
{
	[SerializeField]
	private ShopManager _shopManager;
	public ShopManager ShopManager { get { return _shopManager; } set { _shopManager = value; } }

	public IManager GetManager()
	{
		return _shopManager;
	}

	public void SetManager(IManager manager)
	{
		_shopManager = (ShopManager)manager;
	}
}
