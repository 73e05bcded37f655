/*
 * Renders one row of a clan's member ranking. The caller fills the rank number, id, name, glory,
 * role label and donation count through the setters. A click on the row raises the selected event
 * with the stored id, and every listener added by SetSelectedListener receives it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using BRIVETO.UI;

public class ClanMember_ItemUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _txtNumber;
    [SerializeField] private Text _txtName;
    [SerializeField] private TMProUGUIText _txtGlory;
    [SerializeField] private LocalizationTextMeshProUGUI _txtRole;
    [SerializeField] private TextMeshProUGUI _txtDonate;

    OnSelected _onSelected = new OnSelected();
    string _id = string.Empty;

    public void SetSelectedListener(UnityAction<string> listener)
    {
        _onSelected.AddListener(listener);
    }

    public void SetIndex(int index)
    {
        // Shows the rank with a trailing dot, so index 3 becomes "3.".
        _txtNumber.text = index + ".";
    }

    public void SetId(string id)
    {
        _id = id;
    }

    public void SetName(string name)
    {
        _txtName.text = name;
    }

    public void SetGlory(int gloryPoint)
    {
        _txtGlory.text = string.Empty + gloryPoint;
    }

    public void SetRole(string role)
    {
        string resKey = string.Empty;
        // Maps the role string to a localization key. Any string outside the four listed cases,
        // with their exact spellings, falls back to the member key.
        switch (role)
        {
            case "Member": resKey = "clan.role.member"; break;
            case "Leader": resKey = "clan.role.leader"; break;
            case "CoLeader": resKey = "clan.role.co_leader"; break;
            case "Elder": resKey = "clan.role.elder"; break;
            default: resKey = "clan.role.member"; break;
        }
        
        _txtRole.PhraseName = resKey;
    }

    public void SetDonated(int donated)
    {
        _txtDonate.text = string.Empty + donated;
    }

    public void OnItemClick()
    {
        // Passes the id given to SetId, or an empty string if SetId was never called.
        _onSelected.Invoke(_id);
    }

    class OnSelected : UnityEvent<string> { }
}
