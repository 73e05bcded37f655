/*
 * The campaign's chapter map. SetData gives the i-th stage node the chapter's i-th stage with its
 * progress from the chapter model (DataManagement.RefreshChapterModel must have run for the
 * chapter's difficulty), hides the nodes the chapter has no stage for, marks the stages of the
 * tutorial chapter (index 0), and focuses the last open stage.
 */
public class ChapterMap_Campaign : ChapterMap
{
    public void SetData(string chapterId, ChapterAsset chapterAsset)
    {
        SetData(chapterId);

        var chapterModel = DataManagement.Instance.GetChapterModel(chapterId, chapterAsset._difficulty);
        StageNode focused = null;
        for (int i = 0; i < _stageNodes.Count; i++)
        {
            var stageNode = _stageNodes[i];
            bool hasStage = i < chapterAsset.Stages.Count;
            stageNode.gameObject.SetActive(hasStage);
            if (hasStage)
            {
                stageNode.SetData(chapterId, chapterAsset.Stages[i], chapterModel.StageModels[i], chapterAsset.Index == 0);
                if (stageNode.Unlocked)
                {
                    focused = stageNode;
                }
            }
        }

        if (focused != null)
        {
            FocusStageNode(focused);
        }
    }
}
