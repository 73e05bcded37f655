/*
 * Marks the editor assets that define a stage.
 */
public interface IStageData
{
}
