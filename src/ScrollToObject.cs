/*
 * Scrolls a ScrollRect so that an item of its content stands at the centre of the view (this
 * object's position).
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollToObject : MonoBehaviour
{
    public void CenterOnItem(RectTransform target)
    {
        RectTransform content = GetComponent<ScrollRect>().content;
        if (content == null || target == null)
        {
            return;
        }
        Vector3 offset = target.position - transform.position;
        content.localPosition = content.localPosition - offset;
    }
}
