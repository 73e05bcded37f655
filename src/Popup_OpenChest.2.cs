/*
 * Plays a chest-opening sequence that reveals rewards one card at a time and then lays out a
 * summary of every card shown. Show starts the Begin coroutine, which resets state, plays the
 * Appear animation and polls until OpenChest supplies the reward list. Begin clears that list
 * before its first yield, so OpenChest has to be called after Show. Each Open call moves the first
 * remaining reward into the summary list. Once the list is empty, one Open call builds the summary
 * and the next closes the popup, which runs the stored callback.
 */
using JetBrains.Annotations;
using BRIVETO.Compoments;
using BRIVETO.Popups;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_OpenChest : Popup
{
    public ChestAnimation chestAnimation;
    public Button btnOpen;

    public GameObject cardRef;
    public GameObject cardSummaryRef;

    public ChestType type;

    public RavingBots.CartoonExplosion.CartoonExplosionFX cartoonAnim;
    public TextMeshProUGUI txtCardIndicator;
    public Animator animCardIndicator;
    public Transform upperNode, lowerNode;

    private bool summaryShowed;
    /// <summary>
    /// Collects every reward already revealed, in reveal order, so ShowSummary can lay them all out
    /// at the end.
    /// </summary>
    private List<RewardItemData> _summary = new List<RewardItemData>();
    private List<RewardItemData> _rewards;
    /// <summary>
    /// Separates the first reveal, which plays Open, from later ones, which play Reopen; it also
    /// lets the animation-complete handler unlock the button.
    /// </summary>
    private bool _opened;

    /// <summary>
    /// A snapshot of the player's gold and diamond taken at the start of Begin; being static, it
    /// outlives this popup instance.
    /// </summary>
    public static int CacheGold { get; set; }
    public static int CacheDiamond { get; set; }
    public Card_OpenChest CurrentCard { get; private set; }
    /// <summary>
    /// Set in Start, so it refers to the most recently started instance.
    /// </summary>
    private static Popup_OpenChest _default;
    public Popup_OpenChest Default => _default;

    private Action _callBack;

    /// <summary>
    /// Only stores the list and the callback; the waiting Begin coroutine sees the non-null list on
    /// its next fixed-update poll and makes the first reveal. Open consumes the list in place.
    /// </summary>
    public void OpenChest(List<RewardItemData> rewards, Action callBack)
    {
        _rewards = rewards;
        _callBack = callBack;
    }

    // Start is called before the first frame update
    protected override void Start()
    {
        _default = this;
        base.Start();
    }

    public override void Close()
    {
        // The callback runs before base.Close, and it runs on every Close call because it is never
        // cleared.
        if (_callBack != null)
            _callBack();

        base.Close();
    }

    public SkeletonGraphic skeletonAnim => chestAnimation.ChestGUI;

    private IEnumerator Begin(string chestId)
    {
        MainHud.Default.DisplayFlag = MainHudDisplayFlag.Hidden;

        CacheGold = Player.Default.Gold;
        CacheDiamond = Player.Default.Diamond;

        chestAnimation.LoadChest(chestId);

        btnOpen.interactable = false;
        // Unsubscribing first keeps a repeated Show from stacking a second handler on the same
        // animation state.
        skeletonAnim.AnimationState.Complete -= SkeletonAnim_state_Complete;
        skeletonAnim.AnimationState.Complete += SkeletonAnim_state_Complete;
        // Begin runs synchronously up to its first yield inside Show, so this reset happens before
        // Show returns and drops any rewards passed earlier.
        _rewards = null;
        summaryShowed = false;
        _summary.Clear();

        yield return new WaitForSeconds(0.7f);

        skeletonAnim.AnimationState.ClearTrack(0);
        RunAction(ChestAction.Appear);

        yield return new WaitForFixedUpdate();

        // ResetChestAnim made the skeleton fully transparent; turning it white one physics step
        // after Appear starts makes it visible.
        skeletonAnim.color = Color.white;

        yield return new WaitForSeconds(0.5f);

        // Polls once per fixed update; until OpenChest is called, Open does not run.
        while (_rewards == null)
        {
            yield return new WaitForFixedUpdate();
        }

        Open();
    }

    public void Show(string chestId)
    {
        base.Show();
        type = ChestType.Common;
        StartCoroutine(Begin(chestId));
        // Begin has already run its synchronous part, so this destroys any leftover card and hides
        // the skeleton before the coroutine resumes.
        ResetChestAnim();
        btnOpen.interactable = false;
    }

    private void SkeletonAnim_state_Complete(Spine.TrackEntry trackEntry)
    {
        // The button is unlocked only after a reveal, so an animation that completes before the
        // first reveal leaves it disabled.
        if (_opened)
            StartCoroutine(UnlockTouch(.2f));
    }

    IEnumerator UnlockTouch(float time)
    {
        yield return new WaitForSeconds(time);
        btnOpen.interactable = true;
    }

    public void ResetChestAnim()
    {
        if (CurrentCard != null)
            Destroy(CurrentCard.gameObject);

        btnOpen.interactable = false;
        _opened = false;
        skeletonAnim.color = new Color(0, 0, 0, 0);
    }

    private void Open()
    {
        // Example: with three rewards, the first three calls each show one card, the fourth builds
        // the summary and the fifth closes the popup.
        if (_rewards.Count > 0)
        {
            var reward = _rewards[0];
            _summary.Add(reward);
            _rewards.RemoveAt(0);

            if (CurrentCard != null)
                CurrentCard.Hide();

            CurrentCard = Instantiate(cardRef).GetComponent<Card_OpenChest>();
            CurrentCard.SetupCard(reward);
            CurrentCard.transform.SetParent(transform, false);

            // Later reveals play Reopen and lock the button until the Complete handler re-enables
            // it; the first reveal leaves the button as it is and sets _opened.
            if (_opened)
            {
                RunAction(ChestAction.Reopen);
                btnOpen.interactable = false;
                animCardIndicator.SetTrigger("Bounce");
            }
            else
            {
                RunAction(ChestAction.Open);
                _opened = true;
                animCardIndicator.SetTrigger("Show");
            }

            // Shows how many rewards are still hidden, counted after this one was removed; with
            // three rewards the first reveal shows "2".
            txtCardIndicator.text = _rewards.Count + string.Empty;
            StartCoroutine(ShowFx());
        }
        else
        {
            if (summaryShowed)
            {
                Close();
            }
            else
            {
                animCardIndicator.gameObject.SetActive(false);
                if (CurrentCard != null)
                    Destroy(CurrentCard.gameObject);
                StartCoroutine(ShowSummary());
            }
        }
    }

    private IEnumerator ShowFx()
    {
        yield return new WaitForSeconds(.02f);
        cartoonAnim.Play();
    }

    private void RunAction(ChestAction action)
    {
        skeletonAnim.AnimationState.SetAnimation(0, GetAnimationName(action), false);
    }

    private string GetAnimationName(ChestAction action)
    {
        return action.ToString();
    }

    private IEnumerator ShowSummary()
    {
        btnOpen.interactable = false;
        GetComponent<Animator>().SetTrigger("Summary");
        yield return new WaitForSeconds(.15f);
        // Up to four cards all go in the upper row. With more, the first half, rounded up, goes
        // upper: with five cards 5/2f is 2.5, so indices 0 to 2 go upper and 3 and 4 go lower.
        bool showOnlyOnUpperLayer = _summary.Count <= 4;

        var animators = new List<Animator>();
        for (int i = 0; i < _summary.Count; i++)
        {
            var data = _summary[i];

            var card = Instantiate(cardSummaryRef).GetComponent<Card_Summary>();
            // The card asset is loaded from Resources by reward id under the CardAsset folder.
            var cardAsset = Resources.Load<CardAsset>("CardAsset/" + data.Id);

            card.imgCard.sprite = cardAsset.cardIcon;
            card.imgMask.sprite = cardAsset.cardIcon;

            // Ids containing "Resource" show as "+Qty"; all others show as "xQty".
            if (data.Id.Contains("Resource"))
                card.txtNumber.text = "+" + data.Qty;
            else
                card.txtNumber.text = "x" + data.Qty;

            animators.Add(card.GetComponent<Animator>());

            if (showOnlyOnUpperLayer)
            {
                card.transform.SetParent(upperNode, false);
            }
            else
            {
                if (i < _summary.Count / 2f)
                    card.transform.SetParent(upperNode, false);
                else
                    card.transform.SetParent(lowerNode, false);
            }
        }

        // Fires the Show triggers 0.1 seconds apart so the cards appear one after another.
        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].SetTrigger("Show");
            yield return new WaitForSeconds(.1f);
        }

        yield return new WaitForSeconds(.2f);
        // With this flag set, the next Open call closes the popup instead of building the summary
        // again.
        summaryShowed = true;
        btnOpen.interactable = true;
    }
}
