// Stand-in for Unity's UnityEngine.Renderer and SpriteRenderer: nothing is drawn; they keep what is
// set on them.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] _materials = new Material[0];
        private bool _materialsInstanced;

        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
        }

        // The first read swaps the shared materials for copies of this renderer's own, so changes
        // to them leave the shared assets alone.
        public Material[] materials
        {
            get
            {
                if (!_materialsInstanced)
                {
                    for (int i = 0; i < _materials.Length; i++)
                    {
                        if (_materials[i] != null)
                        {
                            _materials[i] = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
                        }
                    }
                    _materialsInstanced = true;
                }
                return (Material[])_materials.Clone();
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        // Width and height in world units; a blank sprite counts as one unit square.
        public Vector2 size = new Vector2(1f, 1f);
    }
}
