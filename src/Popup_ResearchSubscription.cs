/// <summary>
/// The research subscription offer that the research screen opens; its view holds the text and the
/// close button.
/// </summary>
public class Popup_ResearchSubscription : Popup
{
}
