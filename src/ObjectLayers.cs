/*
 * Names of the object layers battle objects are put on.
 */
public static class ObjectLayers
{
    public const string Projectile = "Projectile";
}
