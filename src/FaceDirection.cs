/// <summary>
/// A facing of left or right; Left is the default value, 0.
/// </summary>
public enum FaceDirection
{
    Left,
    Right
}
