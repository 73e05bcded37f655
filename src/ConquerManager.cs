/*
 * The player's conquer map: one model for each stage stored in the "Conquer" catalog (the server's
 * reset writes them through Update.ConquerProgress), in id order. RefreshData rebuilds the models
 * from the stored data; the map's environment is that of its stages, and the total score the sum
 * of their scores.
 */
using System.Collections.Generic;

public class ConquerManager
{
    const string CATALOG = "Conquer";

    private List<ConquerModel> _models = new List<ConquerModel>();

    public string EnviromentId { get; private set; }
    public int TotalScore { get; private set; }

    public List<ConquerModel> Models
    {
        get { return _models; }
    }

    public bool HasInitData()
    {
        foreach (var pair in Player.Default.Data)
        {
            if (pair.Value is ConquerProgressData && BaseServerData.GetClass(pair.Key) == CATALOG)
            {
                return true;
            }
        }
        return false;
    }

    public void RefreshData()
    {
        _models = new List<ConquerModel>();
        foreach (var pair in Player.Default.Data)
        {
            var progress = pair.Value as ConquerProgressData;
            if (progress != null && BaseServerData.GetClass(pair.Key) == CATALOG)
            {
                _models.Add(new ConquerModel(pair.Key, progress));
            }
        }
        _models.Sort((a, b) => string.CompareOrdinal(a._stageId, b._stageId));

        EnviromentId = _models.Count > 0 ? _models[0]._progress.EnvironmentId : string.Empty;
        TotalScore = 0;
        foreach (var model in _models)
        {
            TotalScore += model._progress.Score;
        }
    }

    /// <summary>
    /// Null for a stage not on the map.
    /// </summary>
    public ConquerModel GetModel(string stageId)
    {
        return _models.Find(model => model._stageId == stageId);
    }
}
