// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        /// <summary>
        /// True only for colors set here; Unity asks the shader's properties instead.
        /// </summary>
        public bool HasProperty(string name) { return colors.ContainsKey(name); }
        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : default(Color);
        }
    }

    public class Shader : Object { }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }
}
