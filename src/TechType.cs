public enum TechType
{
}
