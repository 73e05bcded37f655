/*
 * One conquer stage as the conquer map shows it: its id and the progress stored for it.
 */
public class ConquerModel
{
    public string _stageId;
    public ConquerProgressData _progress;

    public ConquerModel(string stageId, ConquerProgressData progress)
    {
        _stageId = stageId;
        _progress = progress;
    }
}
