/*
 * Cycles a troop amount for a type id: each click adds 5 and wraps at 20, giving 0, 5, 10, 15 and
 * then 0 again, and the label mirrors the value.
 */
using UnityEngine;
using UnityEngine.UI;


public class CharButton : MonoBehaviour
{
    public Text _text;

    public string _typeId;
    private int _amount;
    private int _maxAmount = 20;

    void Start()
    {
        _amount = 0;
        _text.text = string.Empty + _amount;
    }

    void Update()
    {

    }

    public int Amount => _amount;

    public string TypeId => _typeId;

    public void OnButtonClick()
    {
        _amount += 5;
        _amount = _amount % _maxAmount;
        _text.text = string.Empty + _amount;
    }
}
