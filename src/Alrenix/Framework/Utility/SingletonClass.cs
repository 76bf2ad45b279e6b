using UnityEngine;

namespace Alrenix.Framework.Utility
{
    /// <summary>
    /// Plain-class singleton, created on first use; the host's Engine.Reset starts a fresh one.
    /// </summary>
    public class SingletonClass<T> where T : class, new()
    {
        static T instance;

        static SingletonClass()
        {
            Engine.Resetting += () => instance = null;
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = new T();
                return instance;
            }
        }
    }
}
