using UnityEngine;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// Holds the star transforms for an item. Start and Update do nothing.
/// </summary>
public class ItemStarsUI : MonoBehaviour
{
    public Transform[] _starsUIs;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {    
    }
}
