/*
 * Fills a TextMesh Pro label by passing _texts as the arguments of string.Format with _template,
 * so {0}, {1} and so on pick entries by index. OnValidate redraws the label in the Editor.
 */
using TMPro;
using UnityEngine;

namespace BRIVETO.UI {
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TMProRichText : MonoBehaviour {
        private TextMeshProUGUI _tmUGUI;

        [SerializeField] private string _template = "{0} <sprite=0>";

        [SerializeField] private string[] _texts = { "empty" };

        private void OnValidate() {
            if (_tmUGUI == null)
                _tmUGUI = GetComponent<TextMeshProUGUI>();

            FillText();
        }

        private void Awake() {
            _tmUGUI = GetComponent<TextMeshProUGUI>();
        }

        /// <summary>
        /// Only stores the template; the label updates on the next SetText.
        /// </summary>
        public string template {
            set { _template = value; }
        }

        public string text {
            set {
                if (_tmUGUI == null)
                    _tmUGUI = GetComponent<TextMeshProUGUI>();

                SetText(value);
            }
        }

        public string[] texts {
            set {
                if (_tmUGUI == null)
                    _tmUGUI = GetComponent<TextMeshProUGUI>();

                SetTexts(value);
            }
        }

        public TextMeshProUGUI TextMeshPro {
            get { return _tmUGUI; }
        }

        /// <summary>
        /// Each element reformats the label, so n texts format it n times.
        /// </summary>
        public void SetTexts(params string[] newTexts) {
            for (var i = 0; i < newTexts.Length; i++)
                SetText(newTexts[i], i);
        }

        public void SetText(string text, int index = 0) {
            // Indexes past the array's length are ignored and _texts never grows. A template that
            // needs more slots than the array holds shows the error text instead.
            if (index < _texts.Length) {
                _texts[index] = text;
                FillText();
            }
        }

        private void FillText() {
            try {
                _tmUGUI.text = string.Format(_template, _texts);
            } catch {
                _tmUGUI.text = "<color=red>!format error!";
            }
        }
    }
}
