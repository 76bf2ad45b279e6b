// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string identifier { get { return "com.alrenix.stackjump"; } }
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Unlike Unity, taken from STACKJUMP_DATA or a home-folder fallback and created on each
        /// read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("STACKJUMP_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "StackJump");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
        public static void Quit() { Console.WriteLine("[Application] Quit"); }
    }
}
