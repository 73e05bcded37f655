/*
 * On Start, listens to the select event of the SlideViewChild on this object and logs "Selected"
 * each time it fires.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIVETO.UI;

public class CloudGroup : MonoBehaviour
{
    void Start()
    {
        GetComponent<SlideViewChild>().onSelect.AddListener(OnSelected);
    }

    void OnSelected()
    {
        Debug.Log("Selected");
    }
}
