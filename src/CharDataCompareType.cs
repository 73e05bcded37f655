/*
 * Flags for ICharData.Compare: ids are always compared, level and quantity only when their bit is
 * set. Exactly checks both.
 */
[System.Flags]
public enum CharDataCompareType
{
    CheckLevel = 1,
    CheckQuantity = 2,
    Exactly = CheckLevel | CheckQuantity
}
