using UnityEngine;

namespace Jalvizo
{
    /// <summary>
    /// Base of every manager. Instance finds the live object on first use, and again once the
    /// one it had is destroyed, such as by a scene load.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                return instance;
            }
        }
    }
}
