/*
 * Base of the popups: a prefab view that is instantiated and then shown on the scene's popup node.
 * Show puts it on top of the node and sets the main HUD to _hudDisplayFlag, which starts as the
 * HUD's PopupFlag; a subclass sets its own after base.Awake or before Show. Close destroys it and
 * hands the HUD to the popup below, else to the scene's NormalFlag. The close button, and the back
 * key while it is on top, call Close through OnBackPressed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI txtTitle;
    [SerializeField] protected Button butClose;

    protected MainHudDisplayFlag _hudDisplayFlag;

    protected virtual void Awake()
    {
        if (MainHud.Default != null)
        {
            _hudDisplayFlag = MainHud.Default.PopupFlag;
        }
        if (butClose != null)
        {
            butClose.onClick.AddListener(Close);
        }
    }

    protected virtual void Start()
    {
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && PopupNode.Default.Top == this)
        {
            OnBackPressed();
        }
    }

    protected virtual void OnBackPressed()
    {
        Close();
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        PopupNode.Default.Add(this);
        if (MainHud.Default != null)
        {
            MainHud.Default.DisplayFlag = _hudDisplayFlag;
        }
    }

    public virtual void Close()
    {
        PopupNode node = PopupNode.Default;
        node.Remove(this);
        Destroy(gameObject);
        if (MainHud.Default != null)
        {
            Popup below = node.Top;
            MainHud.Default.DisplayFlag = below != null ? below._hudDisplayFlag : MainHud.Default.NormalFlag;
        }
    }
}
