// Stand-in for the Unity engine, not the engine itself: the host's part, which the start and the
// tests drive. It runs frames of a fixed length and sends the game's components the engine's
// messages (Awake, OnEnable, Start, Update, OnDisable and the application messages), runs their
// coroutines on game time and loads the scenes that the start registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameLength = 0.1f;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
            public bool stopped;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> handlers = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static double time;
        static bool loading;
        internal static bool busy;
        internal static int? pendingScene;

        public static List<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

        // Lets that much game time pass, a frame at a time.
        public static void RunFor(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / FrameLength); frame > 0; frame--)
                During(Frame);
        }

        // An application message (OnApplicationFocus, OnApplicationPause, OnApplicationQuit) to
        // every component.
        public static void Send(string message, params object[] args)
        {
            During(() => Behaviours().ForEach(b => Call(b, message, args)));
        }

        // A scene load asked for while this runs waits until it ends, as at the end of a frame.
        internal static void During(Action work)
        {
            busy = true;
            try
            {
                work();
            }
            finally
            {
                busy = false;
            }
            LoadPendingScene();
        }

        static void Frame()
        {
            time += FrameLength;
            List<MonoBehaviour> behaviours = Behaviours();
            StartAll(behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.started && Live(behaviour))
                    Call(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
                if (!routine.stopped && time >= routine.wakeAt - 0.001)
                    Step(routine);
            routines.RemoveAll(r => r.stopped);
        }

        static void StartAll(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Call(Component component, string message, params object[] args)
        {
            Tuple<Type, string> key = Tuple.Create(component.GetType(), message);
            MethodInfo handler;
            if (!handlers.TryGetValue(key, out handler))
                handlers[key] = handler = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                handler?.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Runs at once to the first yield; resumes after WaitForSeconds of game time, or on the
        // next frame after any other yield.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routine.stopped = true;
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.wakeAt = time + (wait != null ? wait.seconds : FrameLength / 2);
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (loading)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled)
                Call(behaviour, "OnEnable");
        }

        internal static void Activate(GameObject obj)
        {
            if (loading)
                return;
            obj.components.OfType<MonoBehaviour>().ToList().ForEach(Enable);
            foreach (Transform child in obj.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
        }

        // OnDisable, and the object's coroutines stop.
        internal static void Deactivate(GameObject obj)
        {
            if (loading)
                return;
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.awoken && behaviour.enabled)
                    Call(behaviour, "OnDisable");
                routines.Where(r => r.owner == behaviour).ToList().ForEach(r => r.stopped = true);
            }
            foreach (Transform child in obj.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
        }

        internal static void Destroy(GameObject obj)
        {
            if (obj.activeInHierarchy)
                Deactivate(obj);
            obj.transform.parent = null;
            Forget(obj);
        }

        static void Forget(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            objects.Remove(obj);
            obj.transform.children.ForEach(c => Forget(c.gameObject));
        }

        // Destroys the scene's objects and builds the asked scene from its builder. The new
        // objects get their messages once it is whole, and Start before they are first shown.
        internal static void LoadPendingScene()
        {
            if (pendingScene == null)
                return;
            Action build = SceneManager.scenes[pendingScene.Value];
            pendingScene = null;
            Roots.ForEach(Destroy);
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            Roots.Where(o => o.activeSelf).ToList().ForEach(Activate);
            StartAll(Behaviours());
        }
    }
}
