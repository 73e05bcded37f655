/*
 * The turn indicator of the battle screen: the class turns in their order, cavalry, skirmishers,
 * infantry, a class with no unit left switched off. ChangeNextTurn shows the turn that begins (the
 * first one on from the current that is still on), plays its animation and tells the finish
 * listeners when the animation time is over; the turn after it becomes the current one.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class GameRoundAnimator : MonoBehaviour
{
    const string NEXT = "Next";

    static readonly TurnOrder[] ORDER = { TurnOrder.Cav, TurnOrder.Skr, TurnOrder.Inf };

    [SerializeField]
    private TextMeshProUGUI _txtTurn;

    [SerializeField]
    private float _animTime = 1f;

    private Animator _animator;
    private TurnOrder _current = TurnOrder.Cav;
    private Dictionary<TurnOrder, bool> _enabled = new Dictionary<TurnOrder, bool>();
    private UnityEvent _onAnimFinished = new UnityEvent();

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void SetAnimFinishListener(UnityAction listener)
    {
        _onAnimFinished.AddListener(listener);
    }

    public void SetCurrentTurn(TurnOrder turnOrder)
    {
        _current = turnOrder;
        ShowTurn(_current);
    }

    public void SetTurnEnable(TurnOrder turnOrder, bool isEnabled)
    {
        _enabled[turnOrder] = isEnabled;
    }

    public void ChangeNextTurn()
    {
        for (int i = 0; i < ORDER.Length && !IsEnabled(_current); i++)
        {
            _current = Next(_current);
        }

        TurnOrder showing = _current;
        _current = Next(_current);

        ShowTurn(showing);
        if (_animator != null)
        {
            _animator.SetTrigger(NEXT);
        }
        StartCoroutine(FinishAnim());
    }

    private IEnumerator FinishAnim()
    {
        yield return new WaitForSeconds(_animTime);
        _onAnimFinished.Invoke();
    }

    private void ShowTurn(TurnOrder turnOrder)
    {
        if (_txtTurn != null)
        {
            _txtTurn.text = turnOrder.ToString();
        }
    }

    private bool IsEnabled(TurnOrder turnOrder)
    {
        bool isEnabled;
        return !_enabled.TryGetValue(turnOrder, out isEnabled) || isEnabled;
    }

    private static TurnOrder Next(TurnOrder turnOrder)
    {
        int index = System.Array.IndexOf(ORDER, turnOrder);
        return ORDER[(index + 1) % ORDER.Length];
    }
}
