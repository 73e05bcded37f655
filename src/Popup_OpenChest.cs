/*
 * Plays a reward chest: the chest falls in, each open reveals the next reward card, and once all
 * are shown a summary of every reward appears, after which one more open closes the popup. Show
 * starts the Begin coroutine, which waits until OpenChest supplies the rewards and then reveals
 * the first. Open advances the sequence, moving rewards from _rewards into _summary one at a time.
 * The skeleton's animation-complete event re-enables the button between reveals. Player resource
 * totals from before the rewards can be kept in the static Cache properties.
 */
using DG.Tweening;
using RavingBots.CartoonExplosion;
using Spine.Unity;
using BRIVETO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine;

using BRIVETO.Sound;

public class Popup_OpenChest : Popup
{
    public SkeletonGraphic skeletonAnim
    {
        get
        {
            return chestAnimation.ChestGUI;
        }
    }

    public ChestAnimation chestAnimation;
    public Button btnOpen;
    public GameObject cardRef;
    public GameObject cardSummaryRef;
    public ChestType type;
    public CartoonExplosionFX cartoonAnim;
    public TMPro.TextMeshProUGUI txtCardIndicator;
    public Animator animCardIndicator;

    public AudioAsset sfxChestOpen;
    public AudioAsset sfxChestFall;

    public Transform upperNode, lowerNode;

    /// <summary>
    /// Rewards already revealed, in order; ShowSummary lays these out.
    /// </summary>
    private List<RewardItemData> _summary = new List<RewardItemData>();
    /// <summary>
    /// summaryShowed makes the next Open close the popup; ending stops ShowSummary from starting
    /// twice.
    /// </summary>
    private bool summaryShowed, ending;
    private List<RewardItemData> _rewards;
    public Card_OpenChest CurrentCard { get; private set; }
    /// <summary>
    /// False until the first reveal. It picks the Open or Reopen animation and lets
    /// animation-complete events unlock the button.
    /// </summary>
    private bool _opened;

    private static Popup_OpenChest _default;
    public static Popup_OpenChest Default { get => _default; }

    /// <summary>
    /// Snapshot of player resources taken by CacheResources, before the rewards are counted in.
    /// </summary>
    public static int CacheGold { get; set; }
    public static int CacheDiamond { get; set; }
    public static int CacheDarkSoul { get; set; }
    public static int CacheFame { get; set; }
    public static int CacheGoldIngot { get; set; }

    public static GameObject LoadPrefab()
    {
        GameObject result = Resources.Load<GameObject>(nameof(Popup_OpenChest));
        return result;
    }

    Action _callBack;
    /// <summary>
    /// Must be called after Show. Begin sets _rewards to null as soon as it starts, which would
    /// discard rewards given earlier, and it then waits until this call supplies them.
    /// </summary>
    public void OpenChest(List<RewardItemData> rewards, Action callBack)
    {
        _rewards = rewards;
        _callBack = callBack;
    }

    protected override void Start()
    {
        _default = this;
        base.Start();
    }

    public override void Close()
    {
        // The callback runs before the popup closes.
        if (_callBack != null)
        {
            _callBack();
        }
        base.Close();
    }

    IEnumerator Begin(string chestId, bool cacheResources = true)
    {
        MainHud.Default.DisplayFlag = MainHudDisplayFlag.Hidden;
        if (cacheResources)
        {
            CacheResources();
        }
        chestAnimation.LoadChest(chestId);
        btnOpen.interactable = false;

        // Fires on every finished skeleton animation; see SkeletonAnim_state_Complete.
        skeletonAnim.AnimationState.Complete += SkeletonAnim_state_Complete;
        _rewards = null;
        yield return new WaitForSeconds(0.7f);
        skeletonAnim.AnimationState.ClearTrack(0);
        RunAction(ChestAction.Appear);
        yield return new WaitForFixedUpdate();
        // ResetChestAnim made the skeleton transparent, so it becomes visible only once Appear is
        // set.
        skeletonAnim.color = Color.white;
        yield return new WaitForSeconds(0.5f);
        // Polls each physics step until OpenChest supplies rewards.
        while (_rewards == null)
        {
            yield return new WaitForFixedUpdate();
        }
        Open();
    }

    public void Show(string chestId, bool cacheResources = true)
    {
        Show();
        type = ChestType.Common;
        StartCoroutine(Begin(chestId, cacheResources));
        // Runs after Begin's first step has already hidden the HUD and loaded the chest. It
        // removes any leftover card and hides the skeleton until Appear.
        ResetChestAnim();
        btnOpen.interactable = false;
    }

    private void SkeletonAnim_state_Complete(TrackEntry trackEntry)
    {
        // Before the first reveal, for example after Appear, the button stays locked; after it,
        // each completed animation unlocks the button 0.2 s later.
        if (_opened)
        {
            StartCoroutine(UnlockTouch(0.2f));
        }
    }

    public static void CacheResources()
    {
        CacheGold = Player.Default.Gold;
        CacheDiamond = Player.Default.Diamond;
        CacheDarkSoul = Player.Default.Profile.GetEventResource("EventResource.DarkSoul");
        CacheFame = Player.Default.Profile.GetEventResource("EventResource.Fame");
        CacheGoldIngot = Player.Default.Profile.GetEventResource("EventResource.GoldIngot");
    }

    IEnumerator UnlockTouch(float time)
    {
        yield return new WaitForSeconds(time);
        btnOpen.interactable = true;
    }

    public void ResetChestAnim()
    {
        if (CurrentCard != null)
        {
            Destroy(CurrentCard.gameObject);
        }
        btnOpen.interactable = false;
        _opened = false;
        skeletonAnim.color = new Color(0, 0, 0, 0);
    }

    /// <summary>
    /// A card still animating is first skipped to its end, and that call does nothing else.
    /// Otherwise the old card is removed and the next reward is revealed; when none remain, the
    /// summary is shown and the following call closes the popup.
    /// </summary>
    private void Open()
    {
        if (CurrentCard != null)
        {
            if (CurrentCard.CanSkipAnim)
            {
                CurrentCard.SkipAnim();
                return;
            }
            else
            {
                Destroy(CurrentCard.gameObject);
                CurrentCard = null;
            }
        }

        if (_rewards.Count > 0)
        {

            // Rewards are taken from the front, so they appear in list order.
            var reward = _rewards[0];
            _summary.Add(reward);
            _rewards.RemoveAt(0);

            CurrentCard = Instantiate(cardRef).GetComponent<Card_OpenChest>();
            CurrentCard.SetupCard(reward);
            CurrentCard.transform.SetParent(transform, false);

            if (_opened)
            {
                RunAction(ChestAction.Reopen);
                // Stays locked until Reopen completes.
                btnOpen.interactable = false;
                animCardIndicator.SetTrigger("Bounce");
            }
            else
            {
                RunAction(ChestAction.Open);
                _opened = true;
                animCardIndicator.SetTrigger("Show");
            }
            // Count left after this one; for example, with 3 rewards the first reveal shows 2.
            txtCardIndicator.text = $"{_rewards.Count}";
            StartCoroutine(ShowFx());
        }
        else if (summaryShowed)
        {
            Close();
        }
        else if (!ending)
        {
            ending = true;
            animCardIndicator.gameObject.SetActive(false);
            StartCoroutine(ShowSummary());
        }
    }

    IEnumerator ShowFx()
    {
        yield return new WaitForSeconds(0.02f);
        cartoonAnim.Play();
    }

    /// <summary>
    /// The enum name doubles as the Spine animation name, so the skeleton needs Appear, Open and
    /// Reopen animations. Appear plays the fall sound and the others the open sound.
    /// </summary>
    private void RunAction(ChestAction action)
    {
        skeletonAnim.AnimationState.SetAnimation(0, GetAnimationName(action), false);
        if (action == ChestAction.Appear)
        {
            SoundManager.SFX_Play(sfxChestFall);
        }
        else
        {
            SoundManager.SFX_Play(sfxChestOpen);
        }
    }

    private string GetAnimationName(ChestAction action)
    {
        return action.ToString();
    }

    /// <summary>
    /// Builds one summary card per revealed reward from its CardAsset, showing "+" before the
    /// quantity for ids containing "Resource" and "x" otherwise.
    /// </summary>
    IEnumerator ShowSummary()
    {
        btnOpen.interactable = false;
        GetComponent<Animator>().SetTrigger("Summary");
        yield return new WaitForSeconds(0.15f);

        //Create summary card
        bool showOnlyOnUpperLayer = _summary.Count <= 4;
        // Up to four cards all go in the upper row; more are split with the first half, rounded
        // up, on top. Example: 5 cards give 5/2f = 2.5, so indexes 0–2 go upper and 3–4 lower.
        List<Animator> animators = new List<Animator>();
        for (int i = 0; i < _summary.Count; i++)
        {
            RewardItemData reward = _summary[i];
            var card = Instantiate(cardSummaryRef).GetComponent<Card_Summary>();
            var asset = Resources.Load<CardAsset>("CardAsset/" + reward.Id);
            if (asset != null)
            {
                card.imgCard.sprite = asset.cardIcon;
                card.imgMask.sprite = asset.cardIcon;
            }
            if (reward.Id.Contains("Resource"))
            {
                card.txtNumber.text = "+" + reward.Qty;
            }
            else
            {
                card.txtNumber.text = "x" + reward.Qty;
            }
            animators.Add(card.GetComponent<Animator>());
            if (showOnlyOnUpperLayer)
            {
                card.transform.SetParent(upperNode, false);
            }
            else
            {
                if (i < _summary.Count / 2f)
                {
                    card.transform.SetParent(upperNode, false);
                }
                else
                {
                    card.transform.SetParent(lowerNode, false);
                }
            }
        }
        // Cards appear one by one, 0.1 s apart. The button then unlocks, and the next Open closes
        // the popup.
        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].SetTrigger("Show");
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.2f);
        summaryShowed = true;
        btnOpen.interactable = true;
    }
}
