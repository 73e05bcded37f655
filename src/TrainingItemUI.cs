/*
 * One mission on a training camp page: its name and icon, one crown object per crown won, and its
 * lock. A locked mission's button is off, so only open missions raise their id.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrainingItemUI : TestTrainingItem
{
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private Image _imgIcon;
    [SerializeField] private GameObject[] _crowns;
    [SerializeField] private GameObject _lockNode;

    public void SetData(TrainingModel model)
    {
        _id = model._id;
        _txtName.text = model.Data.Name;
        _imgIcon.sprite = model.Data.Icon;
        for (int i = 0; i < _crowns.Length; i++)
        {
            _crowns[i].SetActive(i < model._crown);
        }
        _lockNode.SetActive(!model._unlock);
        _btnItem.interactable = model._unlock;
    }
}
