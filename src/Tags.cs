/*
 * Tags that battle objects carry, so a collision can tell what it touched.
 */
public static class Tags
{
    public const string Character = "Character";
}
