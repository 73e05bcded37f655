/*
 * Sets the application's target frame rate to 60 on start.
 */
using UnityEngine;

public class TeaserSettings : MonoBehaviour {
    private void Start() {
        Application.targetFrameRate = 60;
    }
}
