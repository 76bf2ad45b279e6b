// Stand-in for the Unity engine (UnityEngine.UI): plain headless version, no rendering.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        /// <summary>
        /// Ten units per character, where Unity measures the font's glyphs.
        /// </summary>
        public float preferredWidth { get { return text == null ? 0f : text.Length * 10f; } }
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
