/*
 * Shows a clan's icon: Load looks the icon code up in the clan icon group and puts its sprite on
 * the image. An unknown code leaves the image as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClanIconRenderer : MonoBehaviour
{
    [SerializeField] private ClanIconGroupAsset _iconGroup;
    [SerializeField] private Image _imgIcon;

    public void Load(string code)
    {
        Sprite sprite;
        if (_iconGroup != null && !string.IsNullOrEmpty(code) && _iconGroup.IconDict.TryGetValue(code, out sprite))
        {
            _imgIcon.sprite = sprite;
        }
    }
}
