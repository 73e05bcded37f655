/*
 * Where the popups of a scene show, the last shown on top. A scene may hold one in its view;
 * otherwise the first use makes one, under the GameCanvas when the scene has one.
 */
using System.Collections.Generic;
using BRIVETO.UI;
using UnityEngine;

public class PopupNode : MonoBehaviour
{
    private static PopupNode _default;

    private readonly List<Popup> _popups = new List<Popup>();

    public static PopupNode Default
    {
        get
        {
            if (_default == null)
            {
                GameObject node = new GameObject("PopupNode");
                if (GameCanvas.Default != null)
                {
                    node.transform.SetParent(GameCanvas.Default.transform, false);
                }
                _default = node.AddComponent<PopupNode>();
            }
            return _default;
        }
    }

    /// <summary>
    /// The popup shown last and not closed yet, or null.
    /// </summary>
    public Popup Top
    {
        get
        {
            // A popup destroyed without Close drops out here.
            _popups.RemoveAll(popup => popup == null);
            return _popups.Count > 0 ? _popups[_popups.Count - 1] : null;
        }
    }

    private void Awake()
    {
        _default = this;
    }

    public void Add(Popup popup)
    {
        _popups.Remove(popup);
        _popups.Add(popup);
        popup.transform.SetParent(transform, false);
        popup.transform.SetAsLastSibling();
    }

    public void Remove(Popup popup)
    {
        _popups.Remove(popup);
    }
}
