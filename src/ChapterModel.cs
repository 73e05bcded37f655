/*
 * The player's state of one campaign chapter, built by DataManagement.RefreshChapterModel from the
 * chapter asset and the stored stage progress. A chapter is open when it has no previous chapter
 * or the previous one is completed; its first stage is open with it, and each later stage opens
 * once the one before it has stars (a stage with stars stays open). The star count sums the
 * stages' scores, at most three each.
 */
using System.Collections.Generic;

public class ChapterModel
{
    public string _chapterId;
    public Difficulty _difficulty;
    public ChapterModel _prevChapter;
    public ChapterModel _nextChapter;
    public int _starCount;

    private List<StageModel> _stageModels = new List<StageModel>();

    public ChapterModel(ChapterAsset chapterAsset, ChapterModel prevChapter)
    {
        _chapterId = chapterAsset.ChapterId;
        _difficulty = chapterAsset._difficulty;
        _prevChapter = prevChapter;

        bool unlockNext = prevChapter == null || prevChapter.Completed;
        foreach (var stageData in chapterAsset.Stages)
        {
            var progress = Player.GetData<CampaignProgressData>(stageData.StageId);
            int score = progress == null ? 0 : progress.Score;
            _stageModels.Add(new StageModel(stageData.StageId, score, unlockNext || score > 0));
            _starCount += score;
            unlockNext = score > 0;
        }
    }

    public List<StageModel> StageModels
    {
        get { return _stageModels; }
    }

    /// <summary>
    /// Every stage has stars.
    /// </summary>
    public bool Completed
    {
        get { return _stageModels.TrueForAll(stage => stage.Completed); }
    }

    public bool IsLastStage_Completed
    {
        get { return _stageModels.Count > 0 && _stageModels[_stageModels.Count - 1].Completed; }
    }
}
