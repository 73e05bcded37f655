/*
 * Drives two UI Image fills from percents passed in by the ProgressBarUI base. Foreground and
 * midground each get the Image found on the base's object, and every change sets the fill amount
 * and picks the fill origin from _invert.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIVETO
{
    public class FilledProgressBarUI : ProgressBarUI
    {
        private Image _fgImage;
        private Image _mgImage;

        protected override void OnEditorValidate()
        {
            base.OnEditorValidate();
            _fgImage = _foreground.GetComponent<Image>();
            _mgImage = _midground.GetComponent<Image>();
        }

        /// <summary>
        /// Caches the Images at runtime. The change handlers use them without null checks, so both
        /// objects need an Image component.
        /// </summary>
        protected override void OnAwake()
        {
            _fgImage = _foreground.GetComponent<Image>();
            _mgImage = _midground.GetComponent<Image>();
        }

        protected override void OnForegroundChanged(float foregroundPercent)
        {
            // Origin 1 instead of 0 starts the fill from the opposite end. fillAmount takes the
            // percent as a 0–1 fraction.
            if (_invert)
            {
                _fgImage.fillOrigin = 1;
            }
            else
            {
                _fgImage.fillOrigin = 0;
            }
            _fgImage.fillAmount = foregroundPercent;
        }

        protected override void OnMidgroundChanged(float midgroundPercent)
        {
            if (_invert)
            {
                _mgImage.fillOrigin = 1;
            }
            else
            {
                _mgImage.fillOrigin = 0;
            }
            _mgImage.fillAmount = midgroundPercent;
        }
    }
}
