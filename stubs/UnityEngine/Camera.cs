// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; } = 60f;

        /// <summary>
        /// Unity requires the MainCamera tag; here the first enabled active camera wins.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllGameObjects())
                {
                    Camera cam = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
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
