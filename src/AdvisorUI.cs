/*
 * An advisor's widget on the battle screen: a dot for each turn of its interval, lit as the turns
 * count up, and the effect that plays when the advisor acts. Activate plays the effect; when it is
 * over (or at once without one) OnActionCompleted is raised, which fires the advisor's skill.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AdvisorUI : MonoBehaviour
{
    public event Action OnActionCompleted;

    [SerializeField]
    private AdvisorEffect _effect;

    [SerializeField]
    private GameObject _dotRef;

    [SerializeField]
    private Transform _dotContent;

    [SerializeField]
    private Image _turnCircle;

    [SerializeField]
    private TextMeshProUGUI _txtTurn;

    private Advisor _advisor;
    private List<GameObject> _dots = new List<GameObject>();

    void Awake()
    {
        if (_effect != null)
        {
            _effect.OnActionCompleted = RaiseActionCompleted;
        }
    }

    public Advisor Advisor
    {
        get { return _advisor; }
    }

    public void SetAdvisor(Advisor advisor)
    {
        _advisor = advisor;
        advisor.AdvisorUI = this;
    }

    public void SetUIDot(int count)
    {
        for (int i = 0; i < _dots.Count; i++)
        {
            Destroy(_dots[i]);
        }
        _dots.Clear();

        for (int i = 0; i < count; i++)
        {
            GameObject dot = _dotRef != null ? Instantiate(_dotRef, _dotContent, false) : new GameObject("Dot");
            if (_dotRef == null && _dotContent != null)
            {
                dot.transform.SetParent(_dotContent, false);
            }
            dot.name = "Dot" + i;
            dot.SetActive(false);
            _dots.Add(dot);
        }
        SetTurnCircle(0, count, false);
    }

    /// <summary>
    /// Lights the first turnCount dots; animate is told by the advisor's own turn count (true) or
    /// by its reset after acting (false).
    /// </summary>
    public void SetTurnCircle(int turnCount, int turnMax, bool animate)
    {
        for (int i = 0; i < _dots.Count; i++)
        {
            _dots[i].SetActive(i < turnCount);
        }
        if (_turnCircle != null)
        {
            _turnCircle.fillAmount = turnMax > 0 ? (float)turnCount / turnMax : 0f;
        }
        if (_txtTurn != null)
        {
            _txtTurn.text = turnCount + "/" + turnMax;
        }
    }

    public void Activate()
    {
        if (_effect != null && _effect.GetComponent<Animator>() != null)
        {
            _effect.Show();
        }
        else
        {
            RaiseActionCompleted();
        }
    }

    private void RaiseActionCompleted()
    {
        if (OnActionCompleted != null)
        {
            OnActionCompleted();
        }
    }
}
