public enum BuffType
{
    AtkSpeed
}
