/*
 * The menu a card picker lays over the tapped card: the card again and a use button, which works
 * only when Data.canSelect. One menu is open at a time; Close removes it.
 */
public class CardDisplay_MenuEquip : CardDisplay
{
    public TriggerButton btnUse;

    private static CardDisplay_MenuEquip _current;

    protected override void Awake()
    {
        base.Awake();
        _current = this;
    }

    private void OnDestroy()
    {
        if (_current == this)
        {
            _current = null;
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        btnUse.interactable = Data != null && Data.canSelect;
    }

    public static void Close()
    {
        if (_current != null)
        {
            Destroy(_current.gameObject);
            _current = null;
        }
    }
}
