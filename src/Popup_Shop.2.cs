/*
 * Builds the shop screen from the shop manager's data and keeps a countdown to the card shop's
 * next refresh. OnShopRefresh clears five item containers, refills them from six shops and
 * registers ShopCardCountdown with ClientTime. When the countdown runs out, ShopCardCountdown asks
 * the manager to fetch the shops again and rebuilds once that completes. Item taps go through
 * OnItemSelected, which opens a detail popup for card items and otherwise forwards the tap to the
 * listeners added by Show.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using BRIVETO.UI;
using BRIVETO.PlayFab;
using BRIVETO.Utility;

public class Popup_Shop : Popup {

	#region Fields

	[SerializeField]
	private Transform _specialContent;

	[SerializeField]
	private Transform _cardContent;

	[SerializeField]
	private Transform _chestContent;

	[SerializeField]
	private Transform _diamondContent;

	[SerializeField]
	private Transform _goldContent;

	[SerializeField]
	private GameObject _specialItemRef;

	[SerializeField]
	private GameObject _diamondItemRef;

	[SerializeField]
	private GameObject _goldItemRef;

	[SerializeField]
	private GameObject _chestItemRef;

	[SerializeField]
	private GameObject _cardItemRef;

	[SerializeField]
	private GameObject _freeChestItemReft;

	[SerializeField]
	private GameObject _cardDetailRef;

	[SerializeField]
	private GameObject _txtAlreadyPurchased;

	[SerializeField]
	private TMProUGUIText _txtShopCardRefreshTime;


	[SerializeField]
	private BottomBar _bottomBar;

	[SerializeField]
	private ScrollSnapRect _scrollSnapRect;

	private ShopManager _shopManager;
	/// <summary>
	/// Time left until the card shop refreshes, reduced by one on each ClientTime tick.
	/// </summary>
	private double _shopCardRefreshLeft;

	private ShopItemUI.OnItemSelected _onItemSelected = new ShopItemUI.OnItemSelected();

	#endregion

	#region Unity methods

	protected override void Awake()
	{
		base.Awake();

		_hudDisplayFlag = MainHudDisplayFlag.ShowOnlyResource;

		_shopManager = DataManagement.Instance.ShopManager;
	}

	#endregion

	#region Methods

	public void Show(UnityAction<ShopItemUI, ShopItemModel> selectedListener, int startingPage = -1)
	{
		base.Show();

		// Listeners added here stay on the event across later Show calls.
		_onItemSelected.AddListener(selectedListener);
		OnShopRefresh();

		// -1 leaves the scroll view and bottom bar on their default page.
		if(startingPage != -1)
		{
			GotoPage(startingPage);
		}
	}

	public override void Close()
	{
		// The null check lets Close still run when no ClientTime instance exists.
		if(ClientTime.Instance != null)
			ClientTime.Instance.Unregister(ShopCardCountdown);

		base.Close();
	}

	private void ClearItem(Transform parent)
	{
		// Destroy is deferred to the end of the frame, so the children stay in place and the
		// indices remain valid during the loop.
		for(int i = 0, count = parent.childCount; i < count; ++i)
		{
			var child = parent.GetChild(i);
			Destroy(child.gameObject);
		}
	}

	private void FillItem(ShopModel shopModel, GameObject itemUIRef, Transform parent)
	{
		if(shopModel == null)
			return;

		var itemModels = shopModel.Items;
		
		for(int i = 0, count = itemModels.Count; i < count; ++i)
		{
			var itemModel = itemModels[i];

            var itemUI = Instantiate(itemUIRef, parent, false);
			
			var shopItemUI = itemUI.GetComponent<ShopItemUI>();
			shopItemUI.SetSelectedListener(OnItemSelected);
			shopItemUI.SetDestroyedListener(OnItemDestroyd);
			shopItemUI.SetData(itemModel);
		}
	}

	/// <summary>
	/// Places at most one item, the first one not yet purchased; it places nothing when every item
	/// is purchased or the list is empty.
	/// </summary>
	private void FillItem_Free(ShopModel shopModel, GameObject itemUIRef, Transform parent)
	{
		if (shopModel == null)
			return;

		var itemModels = shopModel.Items;

		for (int i = 0; i < itemModels.Count; ++i)
		{
			var itemModel = itemModels[i];

			if (!itemModel._purchased)
			{
				var itemUI = Instantiate(itemUIRef, parent, false);

				var shopItemUI = itemUI.GetComponent<ShopItemUI>();
				shopItemUI.SetSelectedListener(OnItemSelected);
				shopItemUI.SetDestroyedListener(OnItemDestroyd);
				shopItemUI.SetData(itemModel);

				break;
			}
		}
	}

	private void OnItemSelected(ShopItemUI itemUI, ShopItemModel itemModel)
	{
		if(itemModel._shopType == ShopItemModel.ShopType.Card)
		{
			// A purchased card item only plays the label's Start trigger and opens no details.
			if (itemModel._purchased)
			{
				_txtAlreadyPurchased.GetComponent<Animator>().SetTrigger("Start");
				return;
			}

			var cardId = itemModel._itemId;
			var price = itemModel._price;
			var qty = itemModel._quantity;
			var popup = Instantiate(_cardDetailRef).GetComponent<ShopDetailCard>();
			// The detail popup's callback forwards the original selection; its result argument is
			// not checked.
			popup.Show(cardId, (int)price, qty, (result)=>{_onItemSelected.Invoke(itemUI, itemModel);});
		}
		else
			_onItemSelected.Invoke(itemUI, itemModel);
	}

	/// <summary>
	/// When any item is destroyed, every container is rebuilt.
	/// </summary>
	private void OnItemDestroyd()
	{
		OnShopRefresh();
	}

	private void OnShopRefresh()
	{
		var freeChest		= _shopManager.GetShop(KEYS.SHOP.FREE);
		var specialShop		= _shopManager.GetShop(KEYS.SHOP.SPECIAL);
		var diamondShop		= _shopManager.GetShop(KEYS.SHOP.DIAMOND);
		var goldShop		= _shopManager.GetShop(KEYS.SHOP.GOLD);
		var chestShop		= _shopManager.GetShop(KEYS.SHOP.CHEST);
		var cardShop		= _shopManager.GetShop(KEYS.SHOP.CARD);

		ClearItem(_diamondContent);
		ClearItem(_goldContent);
		ClearItem(_chestContent);
		ClearItem(_cardContent);
		ClearItem(_specialContent);

		// The free chest is filled into the card container before the card shop items, so it
		// becomes that container's first child.
		FillItem_Free(freeChest, _freeChestItemReft, _cardContent);
		FillItem(diamondShop, _diamondItemRef, _diamondContent);
		FillItem(goldShop, _goldItemRef, _goldContent);
		FillItem(chestShop, _chestItemRef, _chestContent);
		FillItem(cardShop, _cardItemRef, _cardContent);

		if (cardShop != null)
		{
			// The time difference is scaled by 0.001, so 90000 becomes 90. Without a card shop,
			// the previous value is kept.
			_shopCardRefreshLeft = (cardShop._refreshTime - ServerTime.Now) * .001f;
		}
		
		_txtShopCardRefreshTime.text = string.Empty + Formatter.TimeToString(_shopCardRefreshLeft);
		// Unregistering first keeps a repeated refresh from registering the countdown twice.
		ClientTime.Instance.Unregister(ShopCardCountdown);
		ClientTime.Instance.Register(ShopCardCountdown);
	}
	
	private void ShopCardCountdown()
	{
		if(_shopCardRefreshLeft > 0.0d)
		{
			// The count only drops while it is positive, so once it reaches zero, no further fetch
			// starts until a refresh sets a new value.
			_shopCardRefreshLeft--;

			// While the popup is inactive, the label is not updated but the count continues.
			if (gameObject.activeSelf)
				_txtShopCardRefreshTime.text = string.Empty + Formatter.TimeToString(_shopCardRefreshLeft);

			if (_shopCardRefreshLeft <= 0.0d)
			{
				_shopManager.Send_Get_Shop(()=> {
					OnShopRefresh();
				});
			}
		}
	}

	private int _startingPage = -1;

	private void GotoPage(int page)
	{
		_startingPage = page;

		// Both components get the same page, so the scroll view and bottom bar start in step.
		_scrollSnapRect.startingPage = page;
		_bottomBar.startingPage = page;

	}

    #endregion

}
