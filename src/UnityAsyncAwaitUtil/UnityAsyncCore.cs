using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace UnityAsyncAwaitUtil
{
    // This class is used to run any asynchronous method as a normal Unity coroutine
    // You would typically not call this class directly
    public class AsyncCoroutineRunner : MonoBehaviour
    {
        static AsyncCoroutineRunner _instance;

        /// <summary>
        /// Created on first access; Unity's null check also recreates it after the object is
        /// destroyed.
        /// </summary>
        public static AsyncCoroutineRunner Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("AsyncCoroutineRunner").AddComponent<AsyncCoroutineRunner>();
                }

                return _instance;
            }
        }

        void Awake()
        {
            // I set the hide flags so that you don't see this game object in the hierarchy
            // You can remove this to make debugging easier though
            gameObject.hideFlags = HideFlags.HideAndDontSave;

            // Survives scene loads so coroutines started through it keep running.
            DontDestroyOnLoad(gameObject);
        }
    }

    public static class SyncContextUtil
    {
        /// <summary>
        /// Runs on the main thread before the first scene loads, capturing Unity's context and
        /// thread id so later code can post back to it or test whether it runs there.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Install()
        {
            UnitySynchronizationContext = SynchronizationContext.Current;
            UnityThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public static int UnityThreadId
        {
            get;
            private set;
        }

        public static SynchronizationContext UnitySynchronizationContext
        {
            get;
            private set;
        }
    }
}
