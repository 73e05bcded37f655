/*
 * The scene's main canvas. It holds the info tip that a button can show over its resource, with a
 * phrase, until HideAllInfo.
 */
using UnityEngine;

namespace BRIVETO.UI
{
    public class GameCanvas : MonoBehaviour
    {
        private static GameCanvas _default;

        [SerializeField] private LocalizationTextMeshProUGUI _resourceInfo;

        public static GameCanvas Default
        {
            get { return _default; }
        }

        private void Awake()
        {
            _default = this;
            HideAllInfo();
        }

        public void ShowResourceInfo(Vector3 position, string phraseName)
        {
            _resourceInfo.PhraseName = phraseName;
            _resourceInfo.transform.position = position;
            _resourceInfo.gameObject.SetActive(true);
        }

        public void HideAllInfo()
        {
            _resourceInfo.gameObject.SetActive(false);
        }
    }
}
