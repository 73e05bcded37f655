/*
 * One tech at one level: the asset it comes from and the level, 0 for a tech never researched.
 * ResearchManager keeps one per tech for the player and sets its level from the saved progress.
 */
public class TechModel
{
    public TechModel(TechAsset asset)
    {
        Asset = asset;
        Id = asset.Id;
    }

    public string Id { get; private set; }
    public int Level { get; private set; }
    public TechAsset Asset { get; private set; }

    public TechType Type
    {
        get { return Asset.Type; }
    }

    public void SetLevel(int level)
    {
        Level = level;
    }
}
