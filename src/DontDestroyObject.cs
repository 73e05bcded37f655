/*
 * Keeps the first instance alive across scene loads and destroys every later one, because the flag
 * is static and shared by all instances.
 */
using UnityEngine;

public class DontDestroyObject : MonoBehaviour
{
    private static bool _init = false;

    private void Awake()
    {
        if(!_init)
        {
            DontDestroyOnLoad(gameObject);
            _init = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
