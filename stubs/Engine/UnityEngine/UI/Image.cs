// Stand-in for Unity's UnityEngine.UI.Image.
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// No type or fillMethod here, unlike Unity's Image.
    /// </summary>
    public class Image : MaskableGraphic
    {
        private Sprite _sprite;
        private float _fillAmount = 1f;
        private int _fillOrigin;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        // Kept between 0 and 1, as Unity does.
        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Math.Max(0f, Math.Min(1f, value)); }
        }

        public int fillOrigin
        {
            get { return _fillOrigin; }
            set { _fillOrigin = value; }
        }
    }
}
