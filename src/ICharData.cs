/*
 * One army slot: a character id with its level and quantity.
 */
public interface ICharData
{
    string CharId { get; set; }
    int Level { get; set; }
    int Quantity { get; set; }

    bool IsEmpty();
    bool Compare(ICharData other, CharDataCompareType compareType = CharDataCompareType.Exactly);
}
