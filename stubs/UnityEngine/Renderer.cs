// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
namespace UnityEngine
{
    // No renderer has materials here: nothing assigns any.
    public class Renderer : Component
    {
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Material[] materials { get { return new Material[0]; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }
}
