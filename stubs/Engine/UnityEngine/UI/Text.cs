// Stand-in for Unity's UnityEngine.UI.Text.
namespace UnityEngine.UI
{
    /// <summary>
    /// No font or fontSize here.
    /// </summary>
    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }
}
