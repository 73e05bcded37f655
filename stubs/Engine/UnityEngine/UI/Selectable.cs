// Stand-in for Unity's UnityEngine.UI.Selectable, the base of the controls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        // False when this control or a CanvasGroup above it is not interactable.
        public virtual bool IsInteractable()
        {
            if (!_interactable)
            {
                return false;
            }
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
            {
                if (!group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
