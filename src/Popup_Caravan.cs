/*
 * The caravan popup, opened from the city. Create shows it from its prefab view; onSetupDefence is
 * what setting up the defence army does.
 */
using System;
using UnityEngine;

public class Popup_Caravan : Popup
{
    private const string PrefabPath = "Popups/Popup_Caravan";

    private Action _onSetupDefence;

    public static Popup_Caravan Create(Action onSetupDefence)
    {
        Popup_Caravan popup = Instantiate(Resources.Load<GameObject>(PrefabPath)).GetComponent<Popup_Caravan>();
        popup._onSetupDefence = onSetupDefence;
        popup.Show();
        return popup;
    }
}
