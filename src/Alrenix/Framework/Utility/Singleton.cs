using UnityEngine;

namespace Alrenix.Framework.Utility
{
    /// <summary>
    /// MonoBehaviour singleton: the instance is set in Awake, before the subclass's AwakeSingleton.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        static T instance;

        public static T Instance
        {
            get { return instance; }
        }

        public static bool InstanceExists()
        {
            return instance != null;
        }

        void Awake()
        {
            instance = (T)this;
            AwakeSingleton();
        }

        protected virtual void AwakeSingleton()
        {
        }
    }
}
