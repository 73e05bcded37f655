/*
 * Lets a UI element follow the pointer while it is dragged. Each drag event turns the pointer
 * position into a world point on a RectTransform plane, then moves the element there and matches
 * that plane's rotation. Awake caches the element's RectTransform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableUI : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    RectTransform _draggingPlane;
    RectTransform _rt;

    void Awake()
    {
        _rt = transform as RectTransform;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _draggingPlane = transform as RectTransform;
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData data)
    {
        SetDraggedPosition(data);
    }

    private void SetDraggedPosition(PointerEventData data)
    {
        // The plane switches to whatever UI element the pointer is over, and otherwise stays on
        // the element set in OnBeginDrag.
        if (data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
        {
            _draggingPlane = data.pointerEnter.transform as RectTransform;
        }

        Vector3 globalMousePos;
        // If the point cannot be projected onto the plane, the element stays where it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_draggingPlane, data.position, data.pressEventCamera, out globalMousePos))
        {
            _rt.position = globalMousePos;
            _rt.rotation = _draggingPlane.rotation;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.position = _rt.position;
    }
}
