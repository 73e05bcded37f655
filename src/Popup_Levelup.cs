/*
 * Plays a timed level-up sequence that shows the level number, the army size gain and then the
 * reward cards, after which the close button is enabled. The static Show sets the callback, level
 * and rewards on a new instance before Start runs ShowLevelUp. Close invokes the callback and then
 * closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Popup_Levelup : Popup
{
	[SerializeField] private StatsUpgrade _statsUpgrade;
	[SerializeField] private TextMeshProUGUI _txtLevel;
	[SerializeField] private TextMeshProUGUI _txtRewards;
	[SerializeField] private Animator _levelAnimator;
	[SerializeField] private Animator _statsAnimator;
	[SerializeField] private GameObject _cardSummaryRef;
	[SerializeField] private Transform _rewardTransform;
	[SerializeField] private bool _showStats;

	[SerializeField] private int _level;

    private Action _callBack;
    public List<RewardItemData> Rewards = new List<RewardItemData>();
    /// <summary>
    /// Start runs after the static Show has filled _callBack, _level and Rewards, so the coroutine
    /// sees those values.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        StartCoroutine(ShowLevelUp());
    }

    public static void Show(Action callBack, List<RewardItemData> rewards, int level = -1)
    {
        GameObject popupPref = Resources.Load<GameObject>("Popup/Popup_LevelUp");
        Popup_Levelup popup = Instantiate(popupPref).GetComponent<Popup_Levelup>();
		popup._callBack = callBack;
		popup._level = level;
        popup.Rewards = rewards;
        popup.Show();
    }

	public IEnumerator ShowLevelUp()
	{
		// A negative level, which is Show's default, means the level after the profile's current
		// one.
		if (_level < 0)
		{
			_level = Player.Default.Profile.Level + 1;
        }
		_txtLevel.text = _level.ToString();
		int curSize = GetArmySize(_level - 1);
		int nxtSize = GetArmySize(_level);
		// The bonus is the army size gained between the two levels; e.g. 20 at the old level and
		// 24 at the new level give 4.
		int bonus = nxtSize - curSize;
		_statsUpgrade.Setup(curSize, bonus);
        
		yield return new WaitForSeconds(0.75f);

		_levelAnimator.gameObject.SetActive(true);
		if(_showStats)
		{
			yield return new WaitForSeconds(0.9f);
			_statsUpgrade.gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(1.2f);

		_txtRewards.gameObject.SetActive(true);

		List<Card_Summary> summaries = new List<Card_Summary>();
		for (int i = 0; i < Rewards.Count; i++)
		{
			RewardItemData r = Rewards[i];
			CardAsset cardAsset = CardAsset.Load(r.Id);
			// Rewards with no CardAsset for their Id get no summary.
			if(cardAsset != null)
			{
				Card_Summary cs = Instantiate(_cardSummaryRef).GetComponent<Card_Summary>();
				cs.imgCard.sprite = cardAsset.cardIcon;
				cs.imgMask.sprite = cardAsset.cardIcon;

				string str = "{0}";
				// The quantity prefix comes from the Id: "x" for cards, "+" for resources, and
				// none otherwise, with "Card" checked first.
				if(r.Id.Contains("Card"))
				{
					str = "x{0}";
				}
				else if(r.Id.Contains("Resource"))
				{
					str = "+{0}";
				}

				cs.txtNumber.text = string.Format(str, r.Qty);

				cs.transform.SetParent(_rewardTransform, false);
				summaries.Add(cs);
			}
		}

		for(int i = 0; i < summaries.Count; i++)
		{
			// Shows each summary 0.4 seconds after the previous one.
			summaries[i].GetComponent<Animator>().SetTrigger("Show");
			yield return new WaitForSeconds(0.4f);
		}

		yield return new WaitForSeconds(1f);

		// The close button is enabled only at the end of the sequence.
		butClose.interactable = true;
	}

	public override void Close()
	{
		if(_callBack != null) _callBack.Invoke();
		base.Close();
	}

	public int GetArmySize(int level)
	{
		PlayerLevelData p = DataManagement.Instance.DatabaseManager.GetPlayerLevelData(level);
		return p.ArmySize;
	}
}
