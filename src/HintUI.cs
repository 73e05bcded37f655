/*
 * Toggleable hint popup that hides itself in Awake. OnHintClick flips it, while Show and Hide act
 * only when the state differs, and tapping the popup closes it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HintUI : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _text;

    /// <summary>
    /// Tracks the object's active state; ShowHint and HideHint change both together. Setting the
    /// object's activity elsewhere leaves this flag stale.
    /// </summary>
    private bool _showed = false;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public string Text
    {
        set
        {
            _text.text = value;
        }
    }

    public void OnHintClick()
    {
        if (_showed == false)
        {
            ShowHint();
        }
        else
        {
            HideHint();
        }
    }

    public void OnPopupClick()
    {
        HideHint();
    }

    public void Show()
    {
        if (_showed == false)
        {
            ShowHint();
        }
    }

    public void Hide()
    {
        if (_showed == true)
        {
            HideHint();
        }
    }

    private void ShowHint()
    {
        gameObject.SetActive(true);
        _showed = true;
    }

    private void HideHint()
    {
        _showed = false;
        gameObject.gameObject.SetActive(false);
    }
}
