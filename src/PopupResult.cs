/// <summary>
/// The answer a popup passes to its callback, such as CONFIRM or CANCEL.
/// </summary>
public enum PopupResult
{
    CANCEL,
    CONFIRM,
    EQUIP
}
