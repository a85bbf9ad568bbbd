// Stand-in of the Unity engine's player loop, not the engine itself: the host program (example/)
// builds each scene through sceneLoader and calls Frame; scripts get Awake, Start, Update, Invoke,
// coroutines and trigger contacts as Unity documents them. An exception in a script is logged and
// the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;
        internal static string pendingScene;

        /// <summary>Set by the host: builds the objects of the named scene.</summary>
        public static Action<string> sceneLoader;
        public static string scene;
        public static bool quit;

        /// <summary>Ends the current scene and builds the named one in its place.</summary>
        public static void Load(string name)
        {
            foreach (GameObject obj in objects) obj.destroyed = true;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            touching.Clear();
            pendingScene = null;
            scene = name;
            sceneLoader(name);
        }

        public static void Frame()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            foreach (MonoBehaviour script in Running().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            Contacts();
            foreach (MonoBehaviour script in Running().Where(s => s.started)) Send(script, "Update");
            foreach (Invocation call in invokes.OrderBy(i => i.time).ToList())
            {
                if (call.time > Time.time + 1e-4f || !invokes.Contains(call)) continue;
                if (call.repeat < 0) invokes.Remove(call); else call.time += call.repeat;
                Send(call.target, call.method);
            }
            foreach (Routine routine in coroutines.ToList())
            {
                if (coroutines.Contains(routine) && routine.Ready()) Step(routine);
            }
            foreach (Object obj in destroyQueue.ToList()) Remove(obj);
            destroyQueue.Clear();
            if (pendingScene != null) Load(pendingScene);
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(s => s.enabled).ToList();
        }

        static void Remove(Object obj)
        {
            GameObject gone = (GameObject)obj;
            gone.transform.parent?.children.Remove(gone.transform);
            foreach (Transform child in gone.transform.children.ToList()) Remove(child.gameObject);
            gone.destroyed = true;
            objects.Remove(gone);
            invokes.RemoveAll(i => i.target.gameObject == gone);
            coroutines.RemoveAll(c => c.owner.gameObject == gone);
        }

        /// <summary>Calls a script's method by name; an exception in it is logged.</summary>
        internal static object Send(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null) return null;
            try
            {
                return info.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
                return null;
            }
        }

        static void Log(Exception e)
        {
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]);
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator body, string name)
        {
            Routine routine = new Routine { owner = owner, body = body, name = name };
            coroutines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body != null && routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Log(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            routine.loading = routine.body.Current is AsyncOperation;
        }

        /// <summary>OnTriggerEnter goes to the scripts of both objects when two boxes begin to overlap.</summary>
        static void Contacts()
        {
            // Every enabled collider pair whose bounds overlap gets OnTriggerEnter here, with no
            // check for a Rigidbody or isTrigger. Unity sends trigger messages only when one of
            // the two is a trigger and a Rigidbody is involved.
            List<Collider> colliders = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            List<Bounds> bounds = colliders.Select(c => c.bounds).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    (Collider, Collider) pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    foreach (MonoBehaviour script in colliders[i].gameObject.GetComponents<MonoBehaviour>()) Send(script, "OnTriggerEnter", colliders[j]);
                    foreach (MonoBehaviour script in colliders[j].gameObject.GetComponents<MonoBehaviour>()) Send(script, "OnTriggerEnter", colliders[i]);
                }
            }
            touching = now;
        }

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time, repeat;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int frame;
            public float until;
            public bool loading;

            /// <summary>yield null waits a frame, WaitForSeconds its time, an AsyncOperation the load.</summary>
            public bool Ready() { return frame < Engine.frame && Time.time + 1e-4f >= until && !loading; }
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 1/30 in this stub, unlike Unity, where it is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time;
    }

    public static class Application
    {
        /// <summary>
        /// Fixed to false in this stub; Unity gives true inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return new AsyncOperation();
        }
        public static void Quit()
        {
            // Unity ignores Quit in the editor. Here it always sets quit, which ends the host's
            // command loop.
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    /// <summary>
    /// This stub's operation has no isDone or progress, unlike Unity's AsyncOperation.
    /// </summary>
    public class AsyncOperation { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
