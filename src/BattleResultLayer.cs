/// <summary>
/// Base popup for battle results. SetBattleResult stores the data, sets the survival percentage and
/// retry button, fills reward items and starts the ShowEffect coroutine, and on a loss it hides the
/// cup, result text and percentage. Subclasses override SetBattleResult and ShowEffect to add
/// content while reusing this flow. Return and retry close the popup and leave through the global
/// BattleController.
/// </summary>
public class BattleResultLayer : Popup
{
    [UnityEngine.SerializeField()] protected UnityEngine.Transform _itemContent;
    [UnityEngine.SerializeField()] protected TMPro.TextMeshProUGUI _txtClaimed;
    [UnityEngine.SerializeField()] protected UnityEngine.UI.Button _btnRetry;
    [UnityEngine.SerializeField()] protected UnityEngine.UI.Button _btnVideo;
    [UnityEngine.SerializeField()] protected UnityEngine.UI.Button _btnReturn;
    [UnityEngine.SerializeField()] protected UnityEngine.Animator _cupAnimator;
    [UnityEngine.SerializeField()] protected UnityEngine.Animator _infogroupAnimator;
    [UnityEngine.SerializeField()] protected UnityEngine.GameObject _victoryTimeline;
    [UnityEngine.SerializeField()] protected UnityEngine.GameObject _defeatTimeline;
    [UnityEngine.SerializeField()] protected UnityEngine.ParticleSystem _fireWork;
    [UnityEngine.SerializeField()] protected UnityEngine.GameObject _rewardItemRef;
    [UnityEngine.SerializeField()] protected UnityEngine.GameObject _rewardChestRef;
    [UnityEngine.SerializeField()] protected TMPro.TextMeshProUGUI _txtPercentage;
    [UnityEngine.SerializeField()] protected TMPro.TextMeshProUGUI _txtResult;
    private UnityEngine.Playables.PlayableDirector _animTimeline;
    protected BattleResultData _resultData;
    protected override void Start()
    {
        base.Start();
        return;
    }

    private void Update()
    {
        return;
    }

    protected override void OnBackPressed()
    {
        return;
    }

    public virtual void SetBattleResult(BattleResultData data)
    {
        // Stored first because AddRewardItem and the click handlers read _resultData.
        _resultData = data;
        // Retry appears only after losing a Campaign or Training battle.
        bool canRetry = (data._battleType == BattleType.Campaign || data._battleType == BattleType.Training) && data._result == ResultStatus.Lose;
        if (_txtPercentage != null)
        {
            // Shows the attacking side's share left standing, rounded down: a casualties rate of
            // 0.237 gives 76.3 and shows "76%".
            _txtPercentage.text = System.String.Format("{0}%", UnityEngine.Mathf.FloorToInt((1f - data._casualtiesRateAtk) * 100f));
        }
        _btnRetry.gameObject.SetActive(canRetry);
        this.AddRewardItem(_itemContent, data._rewardItems);
        // The score is passed as crown, the cup's stars.
        this.StartCoroutine(this.ShowEffect(data._result == ResultStatus.Win, data._score));
        if (data._result != ResultStatus.Lose)
        {
            return;
        }
        if (_cupAnimator != null)
        {
            _cupAnimator.gameObject.SetActive(false);
        }
        _txtResult.gameObject.SetActive(false);
        if (_txtPercentage != null)
        {
            _txtPercentage.gameObject.SetActive(false);
        }
        return;
    }

    public void ShowCasutalties()
    {
        return;
    }

    public void ShowAds()
    {
        return;
    }

    public void AddRewardItem(UnityEngine.Transform transform, System.Collections.Generic.List<RewardItemData> rewardItems)
    {
        // With rewards, the claimed text is hidden and each id is matched by substring. "Chest" is
        // tested first, so an id containing both Chest and Card becomes a chest, and ids with none
        // of Chest, Resource, Card or Glory add nothing.
        if (rewardItems.Count > 0)
        {
            if (_txtClaimed != null)
            {
                _txtClaimed.gameObject.SetActive(false);
            }
            foreach (RewardItemData item in rewardItems)
            {
                UnityEngine.GameObject itemObject = null;
                if (item.Id.Contains("Chest"))
                {
                    itemObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(_rewardChestRef.gameObject);
                    itemObject.SetActive(true);
                    itemObject.GetComponent<ChestController>().LoadChest(item.Id);
                }
                else if (item.Id.Contains("Resource") || item.Id.Contains("Card") || item.Id.Contains("Glory"))
                {
                    itemObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(_rewardItemRef.gameObject);
                    itemObject.SetActive(true);
                    itemObject.GetComponent<RewardItemUI>().Setup(item);
                }
                if (itemObject != null)
                {
                    itemObject.transform.SetParent(transform, false);
                }
            }
            return;
        }
        // With no rewards, the claimed text appears only on a win.
        if (_resultData._result != ResultStatus.Win)
        {
            return;
        }
        if (_txtClaimed == null)
        {
            return;
        }
        _txtClaimed.gameObject.SetActive(true);
        return;
    }

    public void OnReturnClick()
    {
        this.Close();
        // Close runs before the exit. The controller comes from the shared
        // BaseController.Controller, cast to BattleController.
        BattleController controller = (BattleController)BaseController.Controller;
        controller.ExitBattle(_resultData._battleType);
        return;
    }

    public void OnRetryClick()
    {
        this.Close();
        BattleController controller = (BattleController)BaseController.Controller;
        controller.ExitAndReplayBattle(_resultData._battleType);
        return;
    }

    private bool CheckArmyDataIsHero(string charId)
    {
        // True for any id containing "General".
        bool v0 = charId.Contains("General");
        return v0;
    }

    protected virtual System.Collections.IEnumerator ShowEffect(bool isWin, int crown)
    {
        // A win plays the victory timeline, the firework after 0.4 s and, 1 s later, the cup's
        // Star value; a loss turns the defeat timeline on. The info group shows 0.5 s after that,
        // 1.9 s in all on a win.
        _victoryTimeline.gameObject.SetActive(isWin);
        _defeatTimeline.gameObject.SetActive(!isWin);
        if (isWin)
        {
            _victoryTimeline.gameObject.SetActive(true);
            _fireWork.gameObject.SetActive(true);
            yield return new UnityEngine.WaitForSeconds(0.4f);
            _fireWork.Play();
            yield return new UnityEngine.WaitForSeconds(1f);
            if (_cupAnimator != null)
            {
                _cupAnimator.SetInteger("Star", crown);
            }
        }
        else
        {
            _defeatTimeline.gameObject.SetActive(true);
        }
        yield return new UnityEngine.WaitForSeconds(0.5f);
        _infogroupAnimator.SetTrigger("Show");
    }

}
