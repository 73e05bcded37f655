/*
 * Shows a shop chest popup and reports the player's choice through a PopupResult callback. Create
 * instantiates the prefab, loading it from Resources when none is passed, starts Couroutine_Show,
 * stores the callback and shows the popup.
 */
using System;
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class Popup_ChestInfo : Popup
{
	[SerializeField] protected ChestAnimation _chestAnimation;

	[Range(0, 4)]
	[LabelText("Delay")] [SerializeField] protected float showChestDelayTime;
	public GameObject popup_OpenChest_Ref;
	public Transform cardNode;
	public ChestInfoDisplay chestInfoDisplay;
	private string _chestId;
	private Action<PopupResult> _callBack;

	private ChestInfoGroupAsset _chestInfoGroupAsset;

	public static Popup_ChestInfo Create(ShopItemModel model, Action<PopupResult> callBack, GameObject prefab = null)
	{
		if (prefab == null)
		{
			prefab = Resources.Load<GameObject>("Popup/Popup_ChestInfo");
		}

		Popup_ChestInfo popup = Instantiate(prefab).GetComponent<Popup_ChestInfo>();
		// StartCoroutine runs the coroutine up to its first yield at once, so the display and
		// chest load before the callback is stored.
		popup.StartCoroutine(popup.Couroutine_Show(model));
		popup._callBack = callBack;
		popup.Show();
		return popup;
	}

	private IEnumerator Couroutine_Show(ShopItemModel model)
	{
		_chestId = model._itemId;

		// Nếu có prefab chestInfoDisplay thì mới hiện ra.
		if (chestInfoDisplay != null)
		{
			chestInfoDisplay.UpdateDisplay(model);
			_chestAnimation.LoadChest(_chestId);
		}

		_chestAnimation.SetFreeze(false);
		// Lets the chest animate for the inspector delay (0 to 4 seconds), then freezes it.
		yield return new WaitForSeconds(showChestDelayTime);
		_chestAnimation.SetFreeze(true);
		yield return new WaitForFixedUpdate();
	}

	public void OpenChest()
	{
		if (_callBack != null)
		{
			_callBack(PopupResult.CONFIRM);
		}

		// Goes to base.Close directly, so the overridden Close does not also send CANCEL after
		// CONFIRM.
		base.Close();
	}

	public override void Close()
	{
		if (_callBack != null)
		{
			_callBack(PopupResult.CANCEL);
		}

		base.Close();
	}
}
