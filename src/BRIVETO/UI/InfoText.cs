/*
 * A short plain message over the game canvas, at a position from its centre, gone after two
 * seconds.
 */
using TMPro;
using UnityEngine;

namespace BRIVETO.UI
{
    public class InfoText : MonoBehaviour
    {
        private const float Duration = 2f;

        public static void ShowMessage(string message, Vector2 position)
        {
            GameObject info = new GameObject("InfoText");
            if (GameCanvas.Default != null)
            {
                info.transform.SetParent(GameCanvas.Default.transform, false);
            }
            info.transform.localPosition = position;
            info.AddComponent<TextMeshProUGUI>().text = message;
            info.AddComponent<InfoText>();
        }

        private void Start()
        {
            Destroy(gameObject, Duration);
        }
    }
}
