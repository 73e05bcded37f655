/*
 * A question with a title, a content line and a confirm button, each a phrase. Confirm answers
 * CONFIRM; the close button and the back key answer CANCEL. The popup closes before the answer is
 * given, and it leaves the main HUD as it was. The prefab view is Resources/Popups/Popup_Confirm.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Confirm : Popup
{
    private const string PrefabPath = "Popups/Popup_Confirm";

    [SerializeField] private LocalizationTextMeshProUGUI _txtContent;
    [SerializeField] private LocalizationTextMeshProUGUI _txtConfirm;
    [SerializeField] private Button _btnConfirm;

    private Action<PopupResult> _callback;

    /// <summary>
    /// color tints the confirm button, e.g. red for a leave.
    /// </summary>
    public static Popup_Confirm Show(string title, string content, string confirm, Color color, Action<PopupResult> callback)
    {
        Popup_Confirm popup = Instantiate(Resources.Load<GameObject>(PrefabPath)).GetComponent<Popup_Confirm>();
        popup.txtTitle.GetComponent<LocalizationTextMeshProUGUI>().PhraseName = title;
        popup._txtContent.PhraseName = content;
        popup._txtConfirm.PhraseName = confirm;
        Image image = popup._btnConfirm.GetComponent<Image>();
        if (image != null)
        {
            image.color = color;
        }
        popup._callback = callback;
        popup.Show();
        return popup;
    }

    /// <summary>
    /// Asks to go on without the gold missing, the amount shown in the content.
    /// </summary>
    public static Popup_Confirm ShowWithMissingGold(int gold, Action<PopupResult> callback)
    {
        return ShowWithAmount("common.not_enough_gold", "popup.confirm.missing_gold", gold, callback);
    }

    public static Popup_Confirm ShowUsingAnchor(int anchor, Action<PopupResult> callback)
    {
        return ShowWithAmount("popup.confirm.use_anchor_title", "popup.confirm.use_anchor", anchor, callback);
    }

    public static Popup_Confirm ShowWithMissingAnchor(int anchor, Action<PopupResult> callback)
    {
        return ShowWithAmount("popup.confirm.missing_anchor_title", "popup.confirm.missing_anchor", anchor, callback);
    }

    private static Popup_Confirm ShowWithAmount(string title, string content, int amount, Action<PopupResult> callback)
    {
        Popup_Confirm popup = Show(title, content, "sync.button.yes", Color.white, callback);
        popup._txtContent.SetParams(amount.ToString());
        return popup;
    }

    protected override void Awake()
    {
        base.Awake();
        if (MainHud.Default != null)
        {
            _hudDisplayFlag = MainHud.Default.DisplayFlag;
        }
        _btnConfirm.onClick.AddListener(() => Answer(PopupResult.CONFIRM));
    }

    public override void Close()
    {
        Answer(PopupResult.CANCEL);
    }

    private void Answer(PopupResult result)
    {
        // Only the first answer counts: a click and the back key in one frame give one.
        Action<PopupResult> callback = _callback;
        _callback = null;
        base.Close();
        if (callback != null)
        {
            callback(result);
        }
    }
}
