/*
 * The arena scout popup, opened in the city after an arena battle. Create shows it from its prefab
 * view.
 */
using UnityEngine;

public class Popup_Scout : Popup
{
    private const string PrefabPath = "Popups/Popup_Scout";

    public static Popup_Scout Create()
    {
        Popup_Scout popup = Instantiate(Resources.Load<GameObject>(PrefabPath)).GetComponent<Popup_Scout>();
        popup.Show();
        return popup;
    }
}
