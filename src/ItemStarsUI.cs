/*
 * Holds inspector-assigned star transforms; its Start and Update do nothing.
 */
using UnityEngine;

public class ItemStarsUI : MonoBehaviour
{
    public Transform[] _starsUIs;

    void Start()
    {

    }
    void Update()
    {

    }
}
