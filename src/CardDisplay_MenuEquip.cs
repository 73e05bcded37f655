/*
 * The menu shown under a tapped card in a card selection: the card again and its use button,
 * usable when the card may be picked. One menu is open at a time; Close removes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDisplay_MenuEquip : CardDisplay
{
    private static CardDisplay_MenuEquip _open;

    public Button btnUse;

    private void Awake()
    {
        _open = this;
    }

    public static void Close()
    {
        if (_open != null)
        {
            Destroy(_open.gameObject);
            _open = null;
        }
    }

    public void RefreshUI()
    {
        btnUse.interactable = Data.canSelect;
    }
}
