// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only prints each call and disposal; Unity's version calls into Java.
    /// </summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
            Console.WriteLine("[Android] new " + className + "()");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose()
        {
            Console.WriteLine("[Android] " + className + " disposed");
        }
    }
}
