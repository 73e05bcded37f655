/*
 * Builds the shop popup from the shop manager's cached shop models and rebuilds it whenever that
 * data changes. Show adds the caller's selection listener, then OnShopRefresh empties the item
 * containers, creates one item UI per shop item through the FillItem variants, and restarts the
 * daily refresh countdown. Every item reports selection to OnItemSelected, which may first open a
 * detail or confirm dialog before forwarding to the caller's listener. Items also report
 * destruction back to OnShopRefresh so the lists are redrawn. When the countdown reaches zero the
 * shop is fetched again from the server and redrawn, so Close must unregister the countdown.
 */
using System.Collections.Generic;
using BRIVETO;
using BRIVETO.UI;
using BRIVETO.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BRIVETO.PlayFab;
using System.Collections;

public class Popup_Shop : Popup {

	[Header("Parent Transform")]
	[SerializeField] VerticalLayoutGroup _cardGroupContent = default;
	[SerializeField] Transform _specialContent = default;
	[SerializeField] Transform _cardContent = default;
	[SerializeField] Transform _freeChestContent = default;
	[SerializeField] Transform _chestContent = default;
	[SerializeField] Transform _diamondContent = default;
	[SerializeField] Transform _goldContent = default;

	[Header("References")]
	[SerializeField] GameObject _diamondItemRef = default;
	[SerializeField] GameObject _goldItemRef = default;
	[SerializeField] GameObject _chestItemRef = default;
	[SerializeField] GameObject _dailyCardItemRef = default;
	[SerializeField] GameObject _freeChestItemRef = default;
	[SerializeField] GameObject _dailyChestItemRef = default;
	[SerializeField] GameObject _cardDetailRef = default;
	[SerializeField] GameObject _confirmbuyCardRef = default;

	[Header("UI")]
	[SerializeField] LocalizationTextMeshProUGUI _txtShopCardRefreshTime = default;
	[SerializeField] BottomBar _bottomBar = default;
	[SerializeField] ScrollSnapRect _scrollSnapRect = default;
	[SerializeField] ScrollToObject _scrolltoObject = default;
	/// <summary>
	/// Overlay shown for two seconds after a gold or special deal selection; Show hides it.
	/// </summary>
	[SerializeField] Transform _fadeUI = default;

	private ShopManager _shopManager;

	/// <summary>
	/// Seconds until the daily shop refreshes, derived from a millisecond difference and lowered by
	/// 1 on each countdown tick.
	/// </summary>
	double _shopCardRefreshLeft;

	/// <summary>
	/// Forwards selections to the listeners passed to Show; each Show call adds one and nothing
	/// here removes them.
	/// </summary>
	private ShopItemUI.OnItemSelected _onItemSelected = new ShopItemUI.OnItemSelected();
	private int _startingPage = -1;

	protected override void Awake() {
		base.Awake();
		_hudDisplayFlag = MainHudDisplayFlag.ShowOnlyResourceNoKey;
		_shopManager = DataManagement.Instance.ShopManager;
	}

	/// <summary>
	/// The default startingPage of -1 leaves the scroll view and bottom bar on their own starting
	/// page.
	/// </summary>
	public void Show(UnityAction<ShopItemUI, ShopItemModel> selectedListener, int startingPage = -1) {
		base.Show();
		_onItemSelected.AddListener(selectedListener);
		OnShopRefresh();
		_fadeUI.gameObject.SetActive(false);
		GotoPage(startingPage);
	}

	public override void Close() {
		// Unregistering keeps ShopCardCountdown from ticking, and possibly refetching the shop,
		// after the popup has closed.
		if (ClientTime.Instance != null) {
			ClientTime.Instance.Unregister(ShopCardCountdown);
		}
		base.Close();
	}

	public void ScrollToPage(int pageIndex) {
		// -1 means "no page", matching Show's default.
		if (pageIndex != -1) {
			_bottomBar.TabSelected(pageIndex);
		}
	}

	public void ScrolltoDiamond() {
		_scrolltoObject.CenterOnItem(_diamondContent.GetComponent<RectTransform>());
	}

	/// <summary>
	/// The child count is read once, and Unity defers Destroy to the end of the frame, so every
	/// index stays valid during the loop.
	/// </summary>
	private void ClearItem(Transform parent) {
		int childCnt = parent.childCount;
		for (int i = 0; i < childCnt; ++i) {
			Transform trans = parent.GetChild(i);
			Destroy(trans.gameObject);
		}
	}

	/// <summary>
	/// Cash-priced diamond items show the localized store price from IAPManager; the prefab's
	/// ShopItemUI must be a ShopItemUI_ResourceDiamond or the cast throws.
	/// </summary>
	private void FillItem_Diamond(ShopModel shopModel, GameObject itemUIRef, Transform parent) {
		if (shopModel == null)
			return;
		var itemModels = shopModel.Items;
		for (int i = 0, iLength = itemModels.Count; i < iLength; i++) {
			ShopItemModel itemModel = itemModels[i];
			GameObject itemGo = Instantiate(itemUIRef, parent, false);
			ShopItemUI itemUI = itemGo.GetComponent<ShopItemUI>();
			if (itemModel._priceType == KEYS.PRICE_TYPE.CASH) {
				string price = IAPManager.Instance.GetLocalizePrice(itemModel._packId);
				ShopItemUI_ResourceDiamond itemResourceDiamond = (ShopItemUI_ResourceDiamond)itemUI;
				itemResourceDiamond.SetLocalPrice(price);
			}
			itemUI.SetSelectedListener(OnItemSelected);
			itemUI.SetDestroyedListener(OnItemDestroyed);
			itemUI.SetData(itemModel);
		}
	}

	/// <summary>
	/// Purchased special deals are skipped, and each remaining deal shows the shop's shared refresh
	/// time.
	/// </summary>
	private void FillItem_Special(ShopModel shopModel, GameObject itemUIRef, Transform parent) {
		if (shopModel == null)
			return;
		var itemModels = shopModel.Items;
		for (int i = 0, iLength = itemModels.Count; i < iLength; i++) {
			ShopItemModel itemModel = itemModels[i];
			if (itemModel._purchased)
				continue;
			GameObject itemGo = Instantiate(itemUIRef, parent, false);
			ShopItemUI itemUI = itemGo.GetComponent<ShopItemUI>();
			ShopItemUI_SpecialDeal shopItemUI_SpecialDeal = (ShopItemUI_SpecialDeal)itemUI;
			if (itemModel._priceType == KEYS.PRICE_TYPE.CASH) {
				string price = IAPManager.Instance.GetLocalizePrice(itemModel._packId);
				shopItemUI_SpecialDeal.SetLocalPrice(price);
			}
			shopItemUI_SpecialDeal.SetRefreshTime(shopModel._refreshTime);
			itemUI.SetSelectedListener(OnItemSelected);
			itemUI.SetDestroyedListener(OnItemDestroyed);
			itemUI.SetData(itemModel);
		}
	}

	/// <summary>
	/// Used for the gold and chest shops: one item UI per model, with no filtering.
	/// </summary>
	private void FillItem(ShopModel shopModel, GameObject itemUIRef, Transform parent) {
		if (shopModel == null)
			return;
		var itemModels = shopModel.Items;
		for (int i = 0, iLength = itemModels.Count; i < iLength; i++) {
			ShopItemModel itemModel = itemModels[i];
			GameObject itemGo = Instantiate(itemUIRef , parent, false);
			ShopItemUI itemUI = itemGo.GetComponent<ShopItemUI>();
			itemUI.SetSelectedListener (OnItemSelected);
			itemUI.SetDestroyedListener (OnItemDestroyed);
			itemUI.SetData(itemModel);
		}
	}
    /// <summary>
    /// Picks the prefab from each item's flag, card or chest; items with any other flag get no UI.
    /// </summary>
    private void FillItem_Daily(ShopModel shopModel, Transform parent)
    {
        if (shopModel == null)
            return;
        var itemModels = shopModel.Items;
        for (int i = 0, iLength = itemModels.Count; i < iLength; i++)
        {
            ShopItemModel itemModel = itemModels[i];
            if (itemModel._itemFlag == ShopItemFlag.Card)
            {
                var itemUIRef = _dailyCardItemRef;
                GameObject itemGo = Instantiate(itemUIRef, parent, false);
                ShopItemUI itemUI = itemGo.GetComponent<ShopItemUI>();
                itemUI.SetSelectedListener(OnItemSelected);
                itemUI.SetDestroyedListener(OnItemDestroyed);
                itemUI.SetData(itemModel);
            }
            if (itemModel._itemFlag == ShopItemFlag.Chest)
            {
                var itemUIRef = _dailyChestItemRef;
                GameObject itemGo = Instantiate(itemUIRef, parent, false);
                ShopItemUI itemUI = itemGo.GetComponent<ShopItemUI>();
                itemUI.SetSelectedListener(OnItemSelected);
                itemUI.SetDestroyedListener(OnItemDestroyed);
                itemUI.SetData(itemModel);
            }
        }
    }
    /// <summary>
    /// Shows at most one free chest, the first unpurchased item, and returns at once.
    /// </summary>
    private void FillItem_Free(ShopModel shopModel, GameObject itemUIRef, Transform parent)
		{
			if (shopModel == null)
				return;
			var itemModels = shopModel.Items;
			for (int i = 0, iLength = itemModels.Count; i < iLength; i++)
			{
				ShopItemModel itemModel = itemModels[i];
				if (!itemModel._purchased)
				{
					GameObject itemGo = Instantiate(itemUIRef, parent, false);
					ShopItemUI itemUI = itemGo.GetComponent<ShopItemUI>();
					itemUI.SetSelectedListener(OnItemSelected);
					itemUI.SetDestroyedListener(OnItemDestroyed);
					itemUI.SetData(itemModel);
					return;
				}
			}
			// When every item is purchased or the list is empty, a locally built model priced -1
			// is shown instead; it carries the shop refresh time and a listener that refetches the
			// shop.
			var itemModelForce = new ShopItemModel();
			itemModelForce._packId = "Pack.Free.0";
			itemModelForce._itemId = "Chest.Free.0";
			itemModelForce._price = -1f;
			GameObject itemGoForce = Instantiate(itemUIRef, parent, false);
			ShopItemUI itemUIForce = itemGoForce.GetComponent<ShopItemUI>();
			var shopItemUIFreeChest = (ShopItemUI_FreeChest)itemUIForce;
			shopItemUIFreeChest.SetRefreshTime(shopModel._refreshTime);
			itemUIForce.SetForceShopRequestDataListener(OnItemForceShopRequestData);
			itemUIForce.SetData(itemModelForce);
		}

	/// <summary>
	/// Daily items: purchased ones only toast; cards open a detail popup and forward after its
	/// callback; chests forward at once. Gold items forward after a confirm dialog; every other
	/// shop type forwards directly. The dialog callbacks do not inspect the result they receive.
	/// </summary>
	private void OnItemSelected(ShopItemUI itemUI, ShopItemModel itemModel) 
	{
		if (itemModel._shopType == ShopItemModel.ShopType.Daily)
		{
			if (itemModel._purchased)
			{
				BRIVETO.Toast.Toast.Message("shop.format.price_purchased");
			}
			else
			{
				string ItemId = itemModel._itemId;
				float Price = itemModel._price;
				string PriceType = itemModel._priceType;
				int AddQuantity = itemModel._quantity;
				switch (itemModel._itemFlag)
				{
					case ShopItemFlag.Card:
						{
							ShopDetailCard pfb = Instantiate(_cardDetailRef).GetComponent<ShopDetailCard>();
							pfb.Show(ItemId, (int)Price, PriceType, AddQuantity, result =>
							{
								_onItemSelected.Invoke(itemUI, itemModel);
							}, MainHudDisplayFlag.ShowOnlyResourceNoKey);
							break;
						}
					case ShopItemFlag.Chest:
						{
							_onItemSelected.Invoke(itemUI, itemModel);
							break;
						}
					default:
						break;
				}
			}
		}
		else if (itemModel._shopType == ShopItemModel.ShopType.Gold)
		{
			string ItemId = itemModel._packId;
			float Price = itemModel._price;
			// The confirm dialog shows the item's full value as the quantity gained.
			int AddQuantity = itemModel.GetFullValue();
			var dialog = Instantiate(_confirmbuyCardRef).GetComponent<Popup_ConfirmBuyCard>();
			dialog.Show(ItemId, (int)Price, AddQuantity, obj =>
			{
				_onItemSelected.Invoke(itemUI, itemModel);
			});
		}
		else
		{
			_onItemSelected.Invoke(itemUI, itemModel);
		}

		// The overlay appears as soon as the item is selected, before any dialog answer, and
		// HideFadeUI removes it after two seconds.
		if (itemModel._shopType == ShopItemModel.ShopType.Gold || itemModel._shopType == ShopItemModel.ShopType.SpecialDeal)
		{
			_fadeUI.gameObject.SetActive(true);
			StartCoroutine(HideFadeUI());
		}
		
	}

	/// <summary>
	/// Any destroyed item triggers a full rebuild of every list.
	/// </summary>
	private void OnItemDestroyed() {
		OnShopRefresh();
	}

	private void OnItemForceShopRequestData() {
		_shopManager.Send_Get_Shop(() => {
			OnShopRefresh();
		});
	}

	private void OnShopRefresh() {
		var freeShop = _shopManager.GetShop(KEYS.SHOP.FREE);
		var specialShop = _shopManager.GetShop(KEYS.SHOP.SPECIAL);
		var diamonShop = _shopManager.GetShop(KEYS.SHOP.DIAMOND);
		var goldShop = _shopManager.GetShop(KEYS.SHOP.GOLD);
		var chestShop = _shopManager.GetShop(KEYS.SHOP.CHEST);
		var dailyShop = _shopManager.GetShop(KEYS.SHOP.DAILY);
		ClearItem(_diamondContent);
		ClearItem(_goldContent);
		ClearItem(_chestContent);
		ClearItem(_cardContent);
		ClearItem(_specialContent);
		ClearItem(_freeChestContent);

        // One prefab, loaded from Resources by the first special item's pack id, is used for every
        // special item.
        if (specialShop != null && specialShop.Items != null && specialShop.Items.Count > 0)
        {
            string packId = specialShop.Items[0]._packId;
            var itemUIRef = Resources.Load<GameObject>(packId);
            FillItem_Special(specialShop, itemUIRef, _specialContent);
        }

        FillItem_Diamond(diamonShop, _diamondItemRef, _diamondContent);
        FillItem(goldShop, _goldItemRef, _goldContent);
        FillItem(chestShop, _chestItemRef, _chestContent);
        FillItem_Daily(dailyShop, _cardContent);
        FillItem_Free(freeShop, _freeChestItemRef, _freeChestContent);
       

        // Both times are in milliseconds, so 0.001 gives seconds; a refresh 90,000 ms ahead gives
        // 90. With no daily shop the previous value is kept.
        if (dailyShop != null) {
            _shopCardRefreshLeft = (dailyShop._refreshTime - ServerTime.Now) * 0.001f;
        }
        _txtShopCardRefreshTime.SetParams(Formatter.TimeToString(_shopCardRefreshLeft));
        // Unregistering first means repeated refreshes do not stack countdown registrations.
        ClientTime.Instance.Unregister(ShopCardCountdown);
        ClientTime.Instance.Register(ShopCardCountdown, 1);
        // The 0.07 s delay lets the new items appear and the destroyed ones leave before the
        // layout group is toggled.
        StartCoroutine(RefreshLayout());
    }

    private IEnumerator RefreshLayout() {
        yield return new WaitForSeconds(0.07f);
        _cardGroupContent.enabled = false;
        _cardGroupContent.enabled = true;
    }

    private IEnumerator HideFadeUI() {
        yield return new WaitForSeconds(2);
        _fadeUI.gameObject.SetActive(false);
    }

	/// <summary>
	/// dt is ignored; each tick subtracts 1. Starting from 1.4, the ticks give 0.4, then -0.6,
	/// which triggers a single refetch. Later ticks do nothing until OnShopRefresh sets a positive
	/// value again.
	/// </summary>
	private void ShopCardCountdown(float dt) {
        if (_shopCardRefreshLeft > 0) {
            _shopCardRefreshLeft--;
            // The label is only updated while the popup is active.
            if (gameObject.activeSelf) {
                _txtShopCardRefreshTime.SetParams(Formatter.TimeToString(_shopCardRefreshLeft));
            }
            if (_shopCardRefreshLeft <= 0) {
                _shopManager.Send_Get_Shop(() => {
                    OnShopRefresh();
                });
            }
        }
    }

	/// <summary>
	/// Negative pages are ignored; the page is passed to both the scroll view and the bottom bar so
	/// they start in sync.
	/// </summary>
	private void GotoPage(int page) {
        if (page < 0)
            return;
        _startingPage = page;
        _scrollSnapRect.startingPage = page;
        _bottomBar.startingPage = page;
    }
}
