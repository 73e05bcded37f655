/*
 * Pages a horizontal ScrollRect: the children of its content are the pages, and the view snaps to
 * one of them at a time. It opens on startingPage, which its owner sets before this Start runs;
 * GoToPage moves it to another page, a page past either end being taken as that end.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollSnapRect : MonoBehaviour
{
    public int startingPage = 0;

    private void Start()
    {
        GoToPage(startingPage);
    }

    public void GoToPage(int page)
    {
        var content = GetComponent<ScrollRect>().content;
        if (content == null || content.childCount == 0)
        {
            return;
        }
        page = Mathf.Max(0, Mathf.Min(page, content.childCount - 1));
        var pagePosition = content.GetChild(page).localPosition;
        content.localPosition = new Vector3(-pagePosition.x, content.localPosition.y, content.localPosition.z);
    }
}
