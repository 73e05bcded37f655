// Stand-in for Unity's UnityEngine.Material: its shader properties kept in dictionaries by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        // A blank material: no properties set.
        public Material()
        {
        }

        // A copy of `source`, with its own properties from then on.
        public Material(Material source)
        {
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _textures = new Dictionary<string, Texture>(source._textures);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string name)
        {
            return _colors.ContainsKey(name) || _floats.ContainsKey(name) || _textures.ContainsKey(name);
        }

        public void SetColor(string name, Color value) { _colors[name] = value; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public void SetTexture(string name, Texture value) { _textures[name] = value; }

        // A property never set reads as zero (or null), as a missing one does in Unity.
        public Color GetColor(string name)
        {
            Color value;
            return _colors.TryGetValue(name, out value) ? value : default(Color);
        }

        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return _textures.TryGetValue(name, out value) ? value : null;
        }
    }
}
