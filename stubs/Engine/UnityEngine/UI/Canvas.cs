// Stand-in for Unity's Canvas and CanvasGroup.
namespace UnityEngine
{
    /// <summary>
    /// An empty class here, without Unity's Canvas members such as renderMode.
    /// </summary>
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;
        private bool _interactable = true;
        private bool _blocksRaycasts = true;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = System.Math.Max(0f, System.Math.Min(1f, value)); }
        }

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return _blocksRaycasts; }
            set { _blocksRaycasts = value; }
        }
    }
}
