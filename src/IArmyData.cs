/*
 * An army's five slots; a slot may be null.
 */
public interface IArmyData
{
    ICharData Infantry { get; }
    ICharData Skirmisher { get; }
    ICharData Cavalry { get; }
    ICharData General { get; }
    ICharData Advisor { get; }
}
