/*
 * The main HUD over a scene: the resource bar (gold, diamonds), the key bar, the level bar (level,
 * experience) and the point bar (crowns, glory). DisplayFlag picks which of them show: ShowAllBar,
 * ShowCity and ShowCampaign all four; ShowResourceBar and ShowOnlyResource the resource and key
 * bars, ShowResourceBarWithLevel those and the level bar; ShowOnlyResourceNoKey the resource bar;
 * Bar_Level and ShowCampaignTut1 the level bar; Hidden none. NormalFlag is the scene's own layout,
 * shown whenever no popup is open; PopupFlag is the layout a popup shows unless it asks for
 * another. The flying effects move a copy of their prefab from a point on screen to a bar.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class MainHud : MonoBehaviour
{
    private const float FlyingTime = 0.6f;
    private const float StarInterval = 0.1f;

    private static MainHud _default;

    [SerializeField] private GameObject _resourceBar;
    [SerializeField] private GameObject _keyBar;
    [SerializeField] private GameObject _levelBar;
    [SerializeField] private GameObject _pointBar;
    [SerializeField] private GameObject _flyingExpRef;
    [SerializeField] private GameObject _flyingGoldRef;
    [SerializeField] private GameObject _flyingStarRef;
    [SerializeField] private MainHudDisplayFlag _normalFlag = MainHudDisplayFlag.ShowAllBar;
    [SerializeField] private MainHudDisplayFlag _popupFlag = MainHudDisplayFlag.ShowAllBar;

    private MainHudDisplayFlag _displayFlag;

    public static MainHud Default
    {
        get { return _default; }
    }

    public MainHudDisplayFlag DisplayFlag
    {
        get
        {
            return _displayFlag;
        }
        set
        {
            _displayFlag = value;
            bool all = value == MainHudDisplayFlag.ShowAllBar || value == MainHudDisplayFlag.ShowCity || value == MainHudDisplayFlag.ShowCampaign;
            bool withKey = value == MainHudDisplayFlag.ShowResourceBar || value == MainHudDisplayFlag.ShowOnlyResource || value == MainHudDisplayFlag.ShowResourceBarWithLevel;
            bool level = value == MainHudDisplayFlag.ShowResourceBarWithLevel || value == MainHudDisplayFlag.Bar_Level || value == MainHudDisplayFlag.ShowCampaignTut1;
            _resourceBar.SetActive(all || withKey || value == MainHudDisplayFlag.ShowOnlyResourceNoKey);
            _keyBar.SetActive(all || withKey);
            _levelBar.SetActive(all || level);
            _pointBar.SetActive(all);
        }
    }

    /// <summary>
    /// Shown at once when no popup is open.
    /// </summary>
    public MainHudDisplayFlag NormalFlag
    {
        get
        {
            return _normalFlag;
        }
        set
        {
            _normalFlag = value;
            if (PopupNode.Default.Top == null)
            {
                DisplayFlag = value;
            }
        }
    }

    public MainHudDisplayFlag PopupFlag
    {
        get { return _popupFlag; }
        set { _popupFlag = value; }
    }

    private void Awake()
    {
        _default = this;
        DisplayFlag = _normalFlag;
    }

    public void ShowFlyingExp(int exp, Vector3 position)
    {
        StartCoroutine(Fly(_flyingExpRef, "+" + exp, position, _levelBar.transform.position));
    }

    public void ShowFlyingGold(int gold, Vector3 position)
    {
        StartCoroutine(Fly(_flyingGoldRef, "+" + gold, position, _resourceBar.transform.position));
    }

    /// <summary>
    /// Sends count stars, one every 0.1 s, from one point to another; onArrived runs once, when the
    /// last has arrived.
    /// </summary>
    public IEnumerator SpawnFlyingStar(int count, Vector3 from, Vector3 to, Action onArrived)
    {
        for (int i = 0; i < count; i++)
        {
            StartCoroutine(Fly(_flyingStarRef, null, from, to));
            yield return new WaitForSeconds(StarInterval);
        }
        yield return new WaitForSeconds(FlyingTime - StarInterval);
        if (onArrived != null)
        {
            onArrived();
        }
    }

    private IEnumerator Fly(GameObject prefab, string text, Vector3 from, Vector3 to)
    {
        GameObject flying = Instantiate(prefab, transform, false);
        flying.SetActive(true);
        TextMeshProUGUI label = flying.GetComponentInChildren<TextMeshProUGUI>();
        if (label != null && text != null)
        {
            label.text = text;
        }
        for (float time = 0; time < FlyingTime; time += Time.unscaledDeltaTime)
        {
            flying.transform.position = Vector3.Lerp(from, to, time / FlyingTime);
            yield return null;
        }
        flying.transform.position = to;
        Destroy(flying);
    }
}
