/*
 * A chapter map: the chapter prefab whose StageNode children are its stages, with the map picture
 * set under it by SetMap. SetData takes the chapter id and hooks every stage node (inactive ones
 * included, in hierarchy order), so a tap on a node reaches the listener of
 * SetStageNodeSelectedListener, which may be set before or after SetData. A map tells the listener
 * of SetStageNodeFocusedListener which node it centres on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ChapterMap : MonoBehaviour
{
    [SerializeField] protected Transform _mapNode;

    protected string _chapterId;
    protected List<StageNode> _stageNodes = new List<StageNode>();

    private StageNodeEvent _onStageNodeFocused = new StageNodeEvent();
    private StageNodeEvent _onStageNodeSelected = new StageNodeEvent();

    public void SetStageNodeFocusedListener(UnityAction<StageNode> listener)
    {
        _onStageNodeFocused.AddListener(listener);
    }

    public void SetStageNodeSelectedListener(UnityAction<StageNode> listener)
    {
        _onStageNodeSelected.AddListener(listener);
    }

    public void SetMap(Transform map)
    {
        map.SetParent(_mapNode, false);
    }

    public virtual void SetData(string chapterId)
    {
        _chapterId = chapterId;
        _stageNodes = new List<StageNode>(GetComponentsInChildren<StageNode>(true));
        foreach (var stageNode in _stageNodes)
        {
            stageNode.SetSelectedListener(OnStageNodeSelected);
        }
    }

    protected void FocusStageNode(StageNode stageNode)
    {
        _onStageNodeFocused.Invoke(stageNode);
    }

    private void OnStageNodeSelected(StageNode stageNode)
    {
        _onStageNodeSelected.Invoke(stageNode);
    }

    public class StageNodeEvent : UnityEvent<StageNode> { }
}
