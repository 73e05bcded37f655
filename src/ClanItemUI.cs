/*
 * Fills one clan list row with the icon, the name, the member count against the configured maximum
 * and the glory points, and keeps the clan id. OnItemClick passes that id to every listener added
 * through SetItemSelected.
 */
using BRIVETO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClanItemUI : MonoBehaviour
{
    [SerializeField]
    private ClanIconRenderer _clanIcon;
    [SerializeField]
    private Text _txtName;
    [SerializeField]
    private TMPro.TextMeshProUGUI _txtMembers;
    [SerializeField]
    private TMProUGUIText _txtGlory;

    private OnItemSelected _onItemSelected = new OnItemSelected();
    /// <summary>
    /// Stays empty until SetClainId is called, so an earlier click reports an empty id.
    /// </summary>
    private string _clanId = string.Empty;

    public void SetItemSelected(UnityAction<string> listener)
    {
        _onItemSelected.AddListener(listener);
    }
    public void SetIcon(string code)
    {
        _clanIcon.Load(code);
    }
    public void SetClainId(string clanId)
    {
        _clanId = clanId;
    }
    public void SetName(string name)
    {
        _txtName.text = name;
    }
    public void SetMemberQuantity(int quantity)
    {
        // For example, 12 members with a maximum of 50 display as "12/50".
        _txtMembers.text = quantity + "/" + Configs.MaxClanMember;
    }
    public void SetGloryPoint(int point)
    {
        _txtGlory.text = string.Empty + point;
    }
    public void OnItemClick()
    {
        _onItemSelected.Invoke(_clanId);
    }

    private class OnItemSelected : UnityEvent<string>
    {

    }
}
