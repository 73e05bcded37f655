/*
 * Attack button for one group of a team. The write-only Team and Group properties store the values
 * that OnAttackClick passes to every listener added with SetGroupAttackListener, and Text sets the
 * button label.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GroupControl : MonoBehaviour
{
    public Text _text;

    private Team _team;
    private int _group;

    void Start()
    {

    }

    public string Text
    {
        set { _text.text = value; }
    }

    public Team Team
    {
        set { _team = value; }
    }

    public int Group
    {
        set { _group = value; }
    }

    public void SetGroupAttackListener(UnityAction<Team, int> listener)
    {
        _onGroupAttack.AddListener(listener);
    }

    public void OnAttackClick()
    {
        _onGroupAttack.Invoke(_team, _group);
    }

    public class OnGroupAttack : UnityEvent<Team, int> { }

    OnGroupAttack _onGroupAttack = new OnGroupAttack();
}
