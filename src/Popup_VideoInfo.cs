/*
 * A how-to-play popup: a title and the instruction, closed with its close button.
 */
public class Popup_VideoInfo : Popup
{
    public void ShowPopup()
    {
        Show();
    }
}
