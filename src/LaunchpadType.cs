/*
 * Where a projectile starts: the top launchpad, or the front one for any other value.
 */
public enum LaunchpadType
{
    Front,
    Top
}
