/*
 * Fills one clan member row with the name, glory, role and donation count, and keeps the member
 * id. OnItemClick forwards that id to the listeners registered through SetSelectedListener.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIVETO.UI;
using UnityEngine.Events;

public class ClanMember_ItemUI : MonoBehaviour
{
    [SerializeField]
    private Text _txtName;
    [SerializeField]
    private TMProUGUIText _txtGlory;
    [SerializeField]
    private TMPro.TextMeshProUGUI _txtRole;
    [SerializeField]
    private TMPro.TextMeshProUGUI _txtDonate;

    /// <summary>
    /// Empty until SetId is called, so an earlier click reports an empty string.
    /// </summary>
    private string _id = string.Empty;
    private OnSelected _onSelected = new OnSelected();

    public void SetSelectedListener(UnityAction<string> listener)
    {
        _onSelected.AddListener(listener);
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
        _txtRole.text = role;
    }
    public void SetDonated(int donated)
    {
        // Concatenating with an empty string turns the number into its decimal text, so 7 becomes
        // "7".
        _txtDonate.text = string.Empty + donated;
    }
    public void OnItemClick()
    {
        _onSelected.Invoke(_id);
    }

    private class OnSelected : UnityEvent<string>
    {

    }
}
