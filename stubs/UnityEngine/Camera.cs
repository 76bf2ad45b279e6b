// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.AllGameObjects())
                {
                    Camera cam = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (cam == null || !cam.enabled) continue;
                    if (go.name == "Main Camera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }
    }

    public static class RenderSettings
    {
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
    }

    public static class GL
    {
        public static void InvalidateState() { }
    }
}
