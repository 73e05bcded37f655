/*
 * The tab bar under a paged popup, one toggle per page. It opens on startingPage, which its owner
 * sets before this Start runs. A tab turned on, or TabSelected, turns the other tabs off and moves
 * the ScrollSnapRect to that page.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomBar : MonoBehaviour
{
    public int startingPage = 0;

    [SerializeField] private Toggle[] _tabs;
    [SerializeField] private ScrollSnapRect _scrollSnapRect;

    private void Awake()
    {
        for (int i = 0; i < _tabs.Length; i++)
        {
            int page = i;
            _tabs[i].onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    TabSelected(page);
                }
            });
        }
    }

    private void Start()
    {
        TabSelected(startingPage);
    }

    public void TabSelected(int page)
    {
        for (int i = 0; i < _tabs.Length; i++)
        {
            _tabs[i].isOn = i == page;
        }
        _scrollSnapRect.GoToPage(page);
    }
}
