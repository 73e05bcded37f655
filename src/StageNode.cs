/*
 * One stage on a chapter map. Its map sets its stage data and progress with SetData; it then shows
 * one star object per star won and its lock while the stage is closed. A tap (its SlideViewChild's
 * onSelect, wired to OnSelect in the view) passes the node to the map's selection listener. The
 * display name is the stage's phrase, its id in lower case.
 */
using UnityEngine;
using UnityEngine.Events;

public class StageNode : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    [SerializeField] private GameObject[] _stars;
    [SerializeField] private GameObject _lockNode;

    private UnityAction<StageNode> _onSelected;

    public string ChapterId { get; private set; }
    public string StageId { get; private set; }
    public StageData_Editor StageData { get; private set; }
    public bool Unlocked { get; private set; }
    public int StarCount { get; private set; }
    public bool IsTutorial { get; private set; }

    public string DisplayName
    {
        get { return StageId == null ? string.Empty : StageId.ToLower(); }
    }

    public void SetSelectedListener(UnityAction<StageNode> listener)
    {
        _onSelected = listener;
    }

    public void SetData(string chapterId, StageData_Editor stageData, StageModel model, bool isTutorial)
    {
        ChapterId = chapterId;
        StageId = stageData.StageId;
        StageData = stageData;
        Unlocked = model._unlocked;
        StarCount = model._score;
        IsTutorial = isTutorial;

        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].SetActive(i < StarCount);
        }
        if (_lockNode != null)
        {
            _lockNode.SetActive(!Unlocked);
        }
    }

    public void OnSelect()
    {
        if (_onSelected != null)
        {
            _onSelected(this);
        }
    }
}
