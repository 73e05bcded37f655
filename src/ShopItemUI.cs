/*
 * One offer on a shelf of the shop popup. SetData shows the item: its name, what it gives and its
 * price (the store's local price for a cash pack, once given). Its button reports the selection to
 * the listener set by SetSelectedListener, with this view and the item. Remove takes the view off
 * its shelf after the item was bought and tells the destroyed listener, on which the popup rebuilds
 * its shelves. A view that counts down to a shop refresh asks for the shop again through the
 * force-request listener.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopItemUI : MonoBehaviour
{
    public class OnItemSelected : UnityEvent<ShopItemUI, ShopItemModel>
    {
    }

    [SerializeField] protected TextMeshProUGUI _txtName;
    [SerializeField] protected TextMeshProUGUI _txtValue;
    [SerializeField] protected TextMeshProUGUI _txtPrice;
    [SerializeField] protected Button _btnSelect;

    protected ShopItemModel _model;

    private OnItemSelected _onSelected = new OnItemSelected();
    private UnityAction _onDestroyed;
    private UnityAction _onForceShopRequestData;

    public ShopItemModel Model { get { return _model; } }

    protected virtual void Awake()
    {
        _btnSelect.onClick.AddListener(Select);
    }

    public void SetSelectedListener(UnityAction<ShopItemUI, ShopItemModel> listener)
    {
        _onSelected.AddListener(listener);
    }

    public void SetDestroyedListener(UnityAction listener)
    {
        _onDestroyed = listener;
    }

    public void SetForceShopRequestDataListener(UnityAction listener)
    {
        _onForceShopRequestData = listener;
    }

    public void SetData(ShopItemModel model)
    {
        _model = model;
        OnUpdateUI(model);
        OnRefreshUI();
    }

    public void Select()
    {
        if (_model != null)
        {
            _onSelected.Invoke(this, _model);
        }
    }

    public void Remove()
    {
        Destroy(gameObject);
        if (_onDestroyed != null)
        {
            _onDestroyed();
        }
    }

    protected void RequestShopData()
    {
        if (_onForceShopRequestData != null)
        {
            _onForceShopRequestData();
        }
    }

    protected virtual void OnUpdateUI(ShopItemModel model)
    {
        _txtName.text = model._itemId;
        _txtValue.text = model.GetFullValue().ToString();
        _txtPrice.text = PriceText(model);
    }

    /// <summary>
    /// A bought item can't be selected again, but a daily one, which then tells it is bought.
    /// </summary>
    protected virtual void OnRefreshUI()
    {
        _btnSelect.interactable = !_model._purchased || _model._shopType == ShopItemModel.ShopType.Daily;
    }

    protected virtual string PriceText(ShopItemModel model)
    {
        return ((int)model._price).ToString();
    }
}
