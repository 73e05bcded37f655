/*
 * The conquer map: SetData gives the i-th stage node the i-th stage of the conquer manager (whose
 * RefreshData must have run), open, with its score on the node's text; the nodes the map has no
 * stage for are hidden.
 */
using TMPro;
using UnityEngine;

public class ChapterMap_Conquer : ChapterMap
{
    public override void SetData(string chapterId)
    {
        base.SetData(chapterId);

        var models = DataManagement.Instance.ConquerManager.Models;
        for (int i = 0; i < _stageNodes.Count; i++)
        {
            var stageNode = _stageNodes[i];
            bool hasStage = i < models.Count;
            stageNode.gameObject.SetActive(hasStage);
            if (hasStage)
            {
                var model = models[i];
                var stageData = ScriptableObject.CreateInstance<StageData_Editor>();
                stageData.StageId = model._stageId;
                stageData.EnvironmentId = model._progress.EnvironmentId;
                stageNode.SetData(chapterId, stageData, new StageModel(model._stageId, model._progress.Score, true), false);

                var txtScore = stageNode.GetComponentInChildren<TMP_Text>(true);
                if (txtScore != null)
                {
                    txtScore.text = model._progress.Score > 0 ? string.Empty + model._progress.Score : string.Empty;
                }
            }
        }
    }
}
