/*
 * Adds a medium-sized Odin Inspector button that calls Login.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class TestServerController : SerializedMonoBehaviour {
    [Button(ButtonSizes.Medium)] private void Login() {

    }
}
