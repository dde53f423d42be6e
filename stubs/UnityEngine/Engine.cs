// Stand-in for Unity's player loop: lifecycle messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy) in Unity's order, and Destroy at the end of the frame. EngineHost.Step drives it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly HashSet<Component> awaking = new HashSet<Component>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
                methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length <= 1)
                    {
                        m = c;
                        break;
                    }
            return byName[name] = m;
        }

        // Calls a message on a script, as Unity does: an exception is logged and the frame goes on.
        internal static object Send(Component c, string name, object arg = null)
        {
            MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), name) : null;
            if (m == null)
                return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Send(GameObject go, string name, object arg = null)
        {
            foreach (Component c in go.components.ToArray())
                if (c.live)
                    Send(c, name, arg);
        }

        // Brings the components under go in line with their active/enabled state: Awake once when first active,
        // OnEnable/OnDisable on each change; coroutines stop when their object goes inactive.
        internal static void Refresh(GameObject go)
        {
            if (go.sceneData == null)
                return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                // A component whose Awake is running (and adds components) gets its OnEnable after that Awake.
                if (c.destroyed || c.m_gameObject != go || awaking.Contains(c))
                    continue;
                if (active && !c.awoken)
                {
                    c.awoken = true;
                    awaking.Add(c);
                    Send(c, "Awake");
                    awaking.Remove(c);
                }
                bool live = active && c.IsEnabled && !c.destroyed;
                if (live == c.live)
                    continue;
                c.live = live;
                if (!active)
                    Coroutines.StopAll(c);
                if (live && c is Animator)
                    ((Animator)c).Restart();
                Send(c, live ? "OnEnable" : "OnDisable");
            }
            foreach (Transform t in go.transform.children.ToArray())
                Refresh(t.gameObject);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!o.destroyed && !toDestroy.Contains(o))
                toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            GameObject go = o as GameObject;
            if (o.destroyed)
                return;
            if (go == null)
            {
                // An asset (a texture) is only marked destroyed.
                Component c = o as Component;
                if (c == null)
                    o.destroyed = true;
                // Destroying a Transform is silently ignored here, whereas Unity refuses it and
                // logs an error.
                if (c == null || c is Transform)
                    return;
                DestroyComponent(c);
                c.m_gameObject.components.Remove(c);
                return;
            }
            go.transform.Unlink();
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToArray())
                DestroyTree(t.gameObject);
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
            Coroutines.StopAll(c);
            if (c.awoken)
                Send(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        /// <summary>
        /// Scripts receive messages in the order their components were created. Script Execution
        /// Order settings and DefaultExecutionOrder, which Unity honours, have no effect here.
        /// </summary>
        static void Each(string message, Func<Component, bool> when)
        {
            foreach (Component c in components.ToArray())
                if (c.live && when(c))
                    Send(c, message);
        }

        internal static void Frame()
        {
            Scenes.LoadPending();
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (Component c in components.ToArray())
                if (c.live && !c.started && c is MonoBehaviour)
                {
                    c.started = true;
                    object r = Send(c, "Start");
                    if (r is System.Collections.IEnumerator)
                        ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
                }
            while (Time.NextFixedStep())
            {
                Each("FixedUpdate", c => c.started);
                Physics.FixedStep();
                Coroutines.Resume(true);
                Time.EndFixedStep();
            }
            Each("Update", c => c.started);
            EngineHost.RunUpdating();
            Coroutines.Resume(false);
            foreach (Component c in components.ToArray())
                if (c.live && c is IEngineUpdate)
                    ((IEngineUpdate)c).EngineUpdate();
            Each("LateUpdate", c => c.started);
            EndFrame();
        }

        internal static void EndFrame()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void Reset()
        {
            foreach (Component c in components.ToArray())
                if (c.gameObject.transform.parent == null)
                    DestroyNow(c.gameObject);
            components.Clear();
            toDestroy.Clear();
        }
    }

    // Built-in components that the engine advances after Update (Animator, NavMeshAgent).
    internal interface IEngineUpdate
    {
        void EngineUpdate();
    }
}
