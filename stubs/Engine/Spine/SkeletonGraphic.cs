// Stand-in for Spine's SkeletonGraphic (the UI skeleton): its AnimationState moves on with the
// frame's Time.deltaTime in Update unless frozen.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool freeze;

        private Color _color = new Color(1, 1, 1, 1);
        private AnimationState _state;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _state;
            }
        }

        // Builds a fresh AnimationState from skeletonDataAsset (when overwrite or not built yet),
        // then starts startingAnimation if it names one.
        public void Initialize(bool overwrite)
        {
            if (_state != null && !overwrite)
            {
                return;
            }
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
            _state = new AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                _state.SetAnimation(0, startingAnimation, startingLoop);
            }
        }

        private void Awake()
        {
            Initialize(false);
        }

        private void Update()
        {
            if (freeze || _state == null)
            {
                return;
            }
            _state.Update(Time.deltaTime * timeScale);
        }
    }
}
