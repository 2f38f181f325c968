// A plain stand-in for Unity's player loop, time, input, coroutines, scenes and application, written
// for these scripts; it is not the real engine. Host is what a program driving the scripts calls.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string methodName;
            public float time;
            public float? repeatRate;
        }

        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static int frameCount;
        internal static MainThreadContext context = new MainThreadContext();
        static readonly HashSet<Assembly> initialized = new HashSet<Assembly>();

        /// <summary>
        /// Runs one frame: Start, Update, invokes, coroutines, posted continuations, LateUpdate,
        /// then destruction and any scene load. Before the first frame the
        /// [RuntimeInitializeOnLoadMethod] methods run.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            RunInitializers();
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();
            Physics.Step(deltaTime);

            foreach (var behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.Live)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.Live)
                {
                    behaviour.Call("Update");
                }
            }
            RunInvocations();
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && coroutine.Ready)
                {
                    Advance(coroutine);
                }
            }
            context.Drain();
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.Live)
                {
                    behaviour.Call("LateUpdate");
                }
            }

            foreach (var obj in destroyQueue.ToList())
            {
                obj.DestroyNow();
            }
            destroyQueue.Clear();
            SceneManager.LoadPending();
            Input.EndFrame();
        }

        /// <summary>
        /// Runs frames until the condition holds, at most maxFrames; returns whether it held.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 6000, float deltaTime = 1f / 60f)
        {
            for (var i = 0; i < maxFrames && !condition(); i++)
            {
                Frame(deltaTime);
            }
            return condition();
        }

        public static void RunSeconds(float seconds, float deltaTime = 1f / 60f)
        {
            var end = Time.time + seconds;
            while (Time.time < end - deltaTime / 2)
            {
                Frame(deltaTime);
            }
        }

        /// <summary>
        /// Destroys every object and clears time, input, queues and events, for a fresh start.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in GameObject.all.ToList())
            {
                gameObject.DestroyNow();
            }
            destroyQueue.Clear();
            invocations.Clear();
            coroutines.Clear();
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            initialized.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.Reset();
            SceneManager.Reset();
            Application.Reset();
            Random.InitState(0);
        }

        public static void PressKey(KeyCode key)
        {
            Input.pendingKeys.Add(key);
        }

        public static void PressMouseButton(int button)
        {
            Input.pendingButtonsDown.Add(button);
        }

        public static void ReleaseMouseButton(int button)
        {
            Input.pendingButtonsUp.Add(button);
        }

        /// <summary>
        /// Loads the script assemblies beside the program, as a player does, and runs the
        /// initializers of each once.
        /// </summary>
        static void RunInitializers()
        {
            var engine = typeof(Host).Assembly.GetName().Name;
            if (initialized.Count == 0)
            {
                foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    using var reader = new PEReader(File.OpenRead(file));
                    if (reader.HasMetadata)
                    {
                        var metadata = reader.GetMetadataReader();
                        if (metadata.AssemblyReferences.Any(x => metadata.GetString(metadata.GetAssemblyReference(x).Name) == engine))
                        {
                            Assembly.LoadFrom(file);
                        }
                    }
                }
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!initialized.Add(assembly) || !assembly.GetReferencedAssemblies().Any(x => x.Name == engine))
                {
                    continue;
                }
                foreach (var method in assembly.GetTypes().SelectMany(x => x.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                {
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                    {
                        method.Invoke(null, null);
                    }
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.ToList().SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
        }

        static void RunInvocations()
        {
            foreach (var invocation in invocations.ToList())
            {
                if (!invocations.Contains(invocation) || invocation.time > Time.time)
                {
                    continue;
                }
                if (invocation.target == null)
                {
                    invocations.Remove(invocation);
                    continue;
                }
                if (invocation.repeatRate.HasValue)
                {
                    invocation.time += Mathf.Max(invocation.repeatRate.Value, Time.deltaTime);
                }
                else
                {
                    invocations.Remove(invocation);
                }
                invocation.target.Call(invocation.methodName);
            }
        }

        /// <summary>
        /// Steps a coroutine to its next wait; a nested IEnumerator runs inside it. A step that
        /// throws ends the coroutine.
        /// </summary>
        internal static void Advance(Coroutine coroutine)
        {
            try
            {
                while (coroutine.stack.Count > 0)
                {
                    var routine = coroutine.stack.Peek();
                    if (!routine.MoveNext())
                    {
                        coroutine.stack.Pop();
                        continue;
                    }
                    var current = routine.Current;
                    if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                    {
                        coroutine.stack.Push(nested);
                        continue;
                    }
                    coroutine.Wait(current);
                    return;
                }
            }
            catch
            {
                // A step that throws is removed, and the exception leaves Frame. Unity instead
                // logs the exception, ends that coroutine and goes on with the frame.
                coroutines.Remove(coroutine);
                throw;
            }
            coroutines.Remove(coroutine);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Whatever step the host passes to Frame, not measured frame time as in Unity.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Only these four keys exist here; Unity's KeyCode has many more, with these same values.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        M = 109,
        N = 110,
    }

    /// <summary>
    /// Input the host set for this frame; the host sets the mouse position directly.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> pendingButtonsDown = new HashSet<int>();
        internal static readonly HashSet<int> pendingButtonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp.Contains(button);
        }

        internal static void BeginFrame()
        {
            keys.UnionWith(pendingKeys);
            buttonsDown.UnionWith(pendingButtonsDown);
            buttonsUp.UnionWith(pendingButtonsUp);
            pendingKeys.Clear();
            pendingButtonsDown.Clear();
            pendingButtonsUp.Clear();
        }

        internal static void EndFrame()
        {
            keys.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        internal static void Reset()
        {
            BeginFrame();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    /// <summary>
    /// A running coroutine; a wait is checked from the next frame on, and it ends with its
    /// object's deactivation.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        object waiting;
        int waitFrame;
        float resumeTime;

        internal void Wait(object instruction)
        {
            waiting = instruction;
            waitFrame = Host.frameCount;
            resumeTime = Time.time + ((instruction as WaitForSeconds)?.seconds ?? 0f);
        }

        internal bool Ready
        {
            get
            {
                if (owner == null || !owner.gameObject.activeInHierarchy)
                {
                    Host.coroutines.Remove(this);
                    return false;
                }
                if (Host.frameCount == waitFrame)
                {
                    return false;
                }
                if (waiting is CustomYieldInstruction custom)
                {
                    return !custom.keepWaiting;
                }
                return Time.time >= resumeTime;
            }
        }
    }

    /// <summary>
    /// The main thread's context: posted work runs on the frame loop, each frame.
    /// </summary>
    sealed class MainThreadContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback callback, object state)
        {
            queue.Enqueue((callback, state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        internal void Drain()
        {
            for (var count = queue.Count; count > 0 && queue.TryDequeue(out var work); count--)
            {
                work.Item1(work.Item2);
            }
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always false here; in Unity it is true while running inside the Editor.
        /// </summary>
        public static bool isEditor => false;

        public static event Action quitting;

        public static void Quit()
        {
            // Only raises quitting, and the program keeps running; Unity's Quit shuts the player
            // down.
            quitting?.Invoke();
        }

        internal static void Reset()
        {
            quitting = null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        /// <summary>
        /// Only Single exists here; Unity also has Additive.
        /// </summary>
        Single,
    }

    public static class SceneManager
    {
        static string pending;

        /// <summary>
        /// Raised once the old scene is gone; the host builds the named scene here.
        /// </summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Loads at the end of the frame, destroying every object not kept by DontDestroyOnLoad.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            // Any name is accepted and left to the sceneLoaded handler to build; Unity reports an
            // error for a scene not added to the build.
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            var scene = new Scene { name = pending };
            pending = null;
            foreach (var gameObject in GameObject.all.ToList())
            {
                if (gameObject.transform.parent == null && !gameObject.keptOnLoad && !gameObject.destroyed)
                {
                    gameObject.DestroyNow();
                }
            }
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            sceneLoaded = null;
        }
    }
}
