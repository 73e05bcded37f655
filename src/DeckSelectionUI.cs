/*
 * Popup for choosing one of up to three saved decks. SetArmyDatas fills the first DeckSumaryUI
 * slots from the models, moves them to the anchor set for that count and staggers their Popup
 * animations. Clicking a deck notifies the caller's listener and this popup's own handler. That
 * handler then destroys or hides the popup, depending on SetAutoDestroy. Listeners must be
 * registered before a click for the choice to reach the caller.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BRIVETO.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DeckSelectionUI : MonoBehaviour
{
    [SerializeField] private Transform _deckPair1_1;
    [SerializeField] private Transform _deckPair2_1;
    [SerializeField] private Transform _deckPair2_2;
    [SerializeField] private Transform _deckPair3_1;
    [SerializeField] private Transform _deckPair3_2;
    [SerializeField] private Transform _deckPair3_3;

    [SerializeField] private DeckSumaryUI _deck1;
    [SerializeField] private DeckSumaryUI _deck2;
    [SerializeField] private DeckSumaryUI _deck3;

    [Range(1, 3)] [SerializeField] private int _deckAmount = 3;

    private bool _autoDestroy;

    public void SetArmyDatas(List<DeckModel> deckModels)
    {
        // At most three models are supported: deckUIs gets one slot per model up to three, and the
        // loop indexes it by model position, so model i goes to deck i+1.
        var deckUIs = new List<DeckSumaryUI>(3);
        if (deckModels.Count >= 1)
        {
            deckUIs.Add(_deck1);
        }
        if (deckModels.Count >= 2)
        {
            deckUIs.Add(_deck2);

        }
        if (deckModels.Count >= 3)
        {
            deckUIs.Add(_deck3);
        }

        ShowDeckPair(deckModels.Count);
        for (int i = 0, count = deckModels.Count; i < count; i++)
        {
            deckUIs[i].SetDeckArmy(deckModels[i]);
        }
    }

    public void SetDeckSelectedListener(UnityAction<DeckModel> listener)
    {
        // Both the caller's listener and OnDeckSelected are added to every slot. Each call adds
        // them again, so after two calls each runs twice per click.
        _deck1.SetDeckSelectedListener(listener);
        _deck2.SetDeckSelectedListener(listener);
        _deck3.SetDeckSelectedListener(listener);

        _deck1.SetDeckSelectedListener(OnDeckSelected);
        _deck2.SetDeckSelectedListener(OnDeckSelected);
        _deck3.SetDeckSelectedListener(OnDeckSelected);
    }

    public void SetAutoDestroy(bool autoDestroy)
    {
        _autoDestroy = autoDestroy;
    }

    public void OnClosedButtonClick()
    {
        gameObject.SetActive(false);
        _deck1.GetComponent<CanvasGroup>().alpha = 0f;
        _deck2.GetComponent<CanvasGroup>().alpha = 0f;
        _deck3.GetComponent<CanvasGroup>().alpha = 0f;
    }

    private void OnDeckSelected(DeckModel model)
    {
        if (_autoDestroy == true)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void ShowDeckPair(int deckAmount)
    {
        // One deck uses the _deckPair1_1 anchor and two decks use the _deckPair2 pair. Any other
        // count, including zero, uses the three-slot layout.
        if (deckAmount == 1)
        {
            _deck1.transform.position = _deckPair1_1.position;
            _deck2.gameObject.SetActive(false);
            _deck3.gameObject.SetActive(false);
        }
        else if (deckAmount == 2)
        {
            _deck1.transform.position = _deckPair2_1.position;
            _deck2.transform.position = _deckPair2_2.position;
            _deck2.gameObject.SetActive(true);
            _deck3.gameObject.SetActive(false);
        }
        else
        {
            _deck1.transform.position = _deckPair3_1.position;
            _deck2.transform.position = _deckPair3_2.position;
            _deck3.transform.position = _deckPair3_3.position;
            _deck2.gameObject.SetActive(true);
            _deck3.gameObject.SetActive(true);
        }

        TriggerDeckAnimation(deckAmount);
    }

    private void TriggerDeckAnimation(int deckAmount)
    {
        var ani1 = _deck1.GetComponent<Animator>();
        var ani2 = _deck2.GetComponent<Animator>();
        var ani3 = _deck3.GetComponent<Animator>();

        // Decks pop in 0.2 s apart: deck 1 at once, deck 2 after 0.2 s and deck 3 after 0.4 s,
        // each only when that many decks are shown.
        StartCoroutine(Couroutine_Show(ani1, 0));
        if (deckAmount > 1)
        {
            StartCoroutine(Couroutine_Show(ani2, 0.2f));
        }

        if (deckAmount > 2)
        {
            StartCoroutine(Couroutine_Show(ani3, 0.4f));
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time before the Popup trigger fires.
    /// </summary>
    IEnumerator Couroutine_Show(Animator anim, float delay)
    {
        yield return new WaitForSeconds(delay);
        anim.SetTrigger("Popup");
    }
}
