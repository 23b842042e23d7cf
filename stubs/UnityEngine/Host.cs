// Stand-in for the Unity player loop: frames, lifecycle messages, scene loads and Time (host for the game's scripts; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    enum Hook { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit }

    // The host's side of the engine (not Unity API): the example and the tests drive the game through it.
    public static class UnityHost
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<Type, MethodInfo[]> hooks = new Dictionary<Type, MethodInfo[]>();
        static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Transform> SceneRoots = new List<Transform>(), DdolRoots = new List<Transform>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static int Suspend, SceneIndex = -1, PendingLoad = -1;
        internal static bool BackDown;
        static bool backQueued;
        static string dataPath;

        public static string PersistentDataPath
        {
            get => dataPath ??= Path.Combine(AppContext.BaseDirectory, "PersistentData");
            set => dataPath = value;
        }

        public static bool HasQuit { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        public static void PressBack() => backQueued = true;

        public static GameObject MakePrefab(GameObject root)
        {
            Transform t = root.transform;
            t.Siblings?.Remove(t);
            t.up = null;
            t.rootList = null;
            root.asset = true;
            Behaviours.RemoveAll(b => b.owner.IsAsset);
            return root;
        }

        public static IEnumerable<GameObject> AllGameObjects() => SceneRoots.Concat(DdolRoots).SelectMany(t => t.gameObject.Tree(true)).ToList();

        // One frame. Before the very first one, the requested scene (or scene 0) is loaded.
        public static void Step(float deltaTime)
        {
            if (SceneIndex < 0 && scenes.Count > 0) Load(Math.Max(PendingLoad, 0));
            Time.Advance(deltaTime);
            BackDown = backQueued;
            backQueued = false;
            for (bool any = true; any;)
            {
                any = false;
                foreach (Behaviour b in Behaviours.ToArray())
                    if (!b.started && b.enabledSent)
                    {
                        b.started = any = true;
                        Call(b, Hook.Start);
                    }
            }
            // FixedUpdate runs exactly once per step here, however long the step is; Unity runs it
            // zero or more times per frame on its fixed timestep.
            Run(Hook.FixedUpdate);
            Run(Hook.Update);
            Run(Hook.LateUpdate);
            FlushDestroys();
            if (PendingLoad >= 0) Load(PendingLoad);
            Behaviours.RemoveAll(b => b.destroyed);
        }

        static void Run(Hook hook)
        {
            foreach (Behaviour b in Behaviours.ToArray())
                if (b.started && b.enabledSent) Call(b, hook);
        }

        internal static int SceneIndexOf(string name) => scenes.FindIndex(s => s.name == name);

        // To every live behaviour, enabled or not.
        internal static void Send(Hook hook)
        {
            foreach (Behaviour b in Behaviours.ToArray())
                if (!b.destroyed) Call(b, hook);
        }

        static void Load(int index)
        {
            PendingLoad = -1;
            foreach (Transform root in SceneRoots.ToArray()) DestroyNow(root.gameObject);
            FlushDestroys();
            SceneIndex = index;
            Suspend++;
            try { scenes[index].build(); }
            finally { Suspend--; }
            foreach (Transform root in SceneRoots.Concat(DdolRoots).ToArray()) Refresh(root.gameObject);
        }

        internal static void Refresh(GameObject g)
        {
            if (Suspend > 0) return;
            foreach (Component c in g.components.ToArray()) (c as Behaviour)?.Sync();
            foreach (Transform child in g.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Doom(Object obj)
        {
            if (obj) doomed.Add(obj);
        }

        static void FlushDestroys()
        {
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i] is GameObject g) DestroyNow(g);
                else if (doomed[i] is Component c && !(c is Transform) && !c.destroyed)
                {
                    Bury(c);
                    c.owner.components.Remove(c);
                }
            }
            doomed.Clear();
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            Kill(g);
            g.transform.Siblings?.Remove(g.transform);
        }

        static void Kill(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) Bury(c);
            foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
            g.destroyed = true;
        }

        static void Bury(Component c)
        {
            if (c is Behaviour b)
            {
                bool wasEnabled = b.enabledSent;
                b.enabledSent = false;
                if (wasEnabled) Call(b, Hook.OnDisable);
                if (b.awoken) Call(b, Hook.OnDestroy);
            }
            c.destroyed = true;
        }

        // Sends a lifecycle message; like Unity, an exception is logged and the frame goes on.
        internal static void Call(Behaviour b, Hook hook)
        {
            MethodInfo method = Hooks(b.GetType())[(int)hook];
            if (method == null) return;
            // A Start or other hook declared as IEnumerator is only invoked here, which creates
            // the iterator and runs none of its body; Unity would start it as a coroutine.
            try { method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static MethodInfo[] Hooks(Type type)
        {
            if (hooks.TryGetValue(type, out MethodInfo[] found)) return found;
            string[] names = Enum.GetNames(typeof(Hook));
            found = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
                for (Type t = type; found[i] == null && t != typeof(Behaviour); t = t.BaseType)
                    found[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return hooks[type] = found;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // No cap is applied: Unity clamps deltaTime to Time.maximumDeltaTime, while this stub
            // scales whatever step the host passes.
            deltaTime = dt * timeScale;
        }
    }
}
