// Stand-in for Unity's UnityEngine.UI.ScrollRect (nothing scrolls).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Lacks Unity's normalizedPosition and scrolling.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        private RectTransform _content;

        public RectTransform content
        {
            get { return _content; }
            set { _content = value; }
        }
    }
}
