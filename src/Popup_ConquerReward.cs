/*
 * The rewards of the conquer map: one line for each reward of each stage, read from the conquer
 * manager when the popup shows.
 */
using TMPro;
using UnityEngine;

public class Popup_ConquerReward : Popup
{
    [SerializeField] private TextMeshProUGUI _rewardItemTemplate;
    [SerializeField] private Transform _rewardContent;

    public override void Show()
    {
        _rewardItemTemplate.gameObject.SetActive(false);
        foreach (var model in DataManagement.Instance.ConquerManager.Models)
        {
            foreach (var reward in model._progress.Rewards)
            {
                var line = Instantiate(_rewardItemTemplate, _rewardContent, false);
                line.text = $"{model._stageId}: {reward.Id} x{reward.Qty}";
                line.gameObject.SetActive(true);
            }
        }
        base.Show();
    }
}
