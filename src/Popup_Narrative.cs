/*
 * The story page shown when a chapter is first opened: a header phrase and a title phrase, e.g.
 * "campaign.2.header" and "campaign.2.title". Create loads the prefab view
 * Resources/Popups/Popup_Narrative and shows it; the close button ends it.
 */
using UnityEngine;

public class Popup_Narrative : Popup
{
    private const string PrefabPath = "Popups/Popup_Narrative";

    [SerializeField] private LocalizationTextMeshProUGUI _txtHeader;

    public static Popup_Narrative Create(string header, string title)
    {
        Popup_Narrative popup = Instantiate(Resources.Load<GameObject>(PrefabPath)).GetComponent<Popup_Narrative>();
        popup._txtHeader.PhraseName = header;
        popup.txtTitle.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = title;
        popup.Show();
        return popup;
    }
}
