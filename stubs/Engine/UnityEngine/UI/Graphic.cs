// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (values only, nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = new Color(1f, 1f, 1f, 1f);
        private Material _material;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public virtual Material material
        {
            // Null when unset in this stub, where Unity returns the default material.
            get { return _material; }
            set { _material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
