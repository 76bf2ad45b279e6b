// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        [NonSerialized] bool instanced;

        public bool enabled { get; set; } = true;
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Material[] materials
        {
            get
            {
                if (!instanced) mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m));
                instanced = true;
                return (Material[])mats.Clone();
            }
            set { mats = (Material[])value.Clone(); instanced = true; }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }
}
