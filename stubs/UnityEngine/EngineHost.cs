// The host's handle on the Unity stand-in (no Unity counterpart):
//   EngineHost.RegisterScene(index, name, builder)  a scene for SceneManager.LoadScene(index); the builder creates
//                                                   its objects (they go into that scene).
//   EngineHost.Step()                                one 1/60 s frame: the scene loads asked for, Start, FixedUpdate
//                                                   steps (0.02 s) with trigger checks, Update, the Updating hook,
//                                                   coroutines, Animator and NavMeshAgent, LateUpdate, then Destroy.
//   EngineHost.Roots()                               the root objects of every loaded scene (and DontDestroyOnLoad).
//   EngineHost.Updating                              per-frame hook for other stand-in assemblies, run after the
//                                                   scripts' Update (DOTween advances its tweens there, FairyGUI its
//                                                   Timers); Time.deltaTime/unscaledDeltaTime are the frame's.
//   EngineHost.Resetting                             run by Reset, for those assemblies to drop their state.
//   EngineHost.DrawGizmos()                         the scene view's drawing: each live script's OnDrawGizmos; returns
//                                                   the shapes drawn, one line each, after the script's name.
//   EngineHost.Reset()                               for tests: destroys every object, forgets scenes (registrations
//                                                   too), loaded resources, time and input.
// Input is set with Input.SetTouch before a Step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static event Action Updating;
        public static event Action Resetting;

        public static void RegisterScene(int buildIndex, string name, Action builder)
        {
            Scenes.builders[buildIndex] = new KeyValuePair<string, Action>(name, builder);
        }

        public static void Step() { Engine.Frame(); }

        // Every root object of the loaded scenes and of DontDestroyOnLoad, in creation order.
        public static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Component c in Engine.components)
                if (c is Transform && c.transform.parent == null)
                    roots.Add(c.gameObject);
            return roots;
        }

        public static List<string> DrawGizmos()
        {
            List<string> shapes = new List<string>();
            foreach (Component c in Engine.components.ToArray())
            {
                if (!c.live)
                    continue;
                Gizmos.drawn.Clear();
                Gizmos.Reset();
                Engine.Send(c, "OnDrawGizmos");
                shapes.AddRange(Gizmos.drawn.ConvertAll(s => c.GetType().Name + ": " + s));
            }
            return shapes;
        }

        internal static void RunUpdating()
        {
            if (Updating == null)
                return;
            foreach (Action a in Updating.GetInvocationList())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public static void Reset()
        {
            Engine.Reset();
            Coroutines.Reset();
            Physics.Reset();
            Scenes.Reset();
            Scenes.builders.Clear();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            if (Resetting != null)
                Resetting();
        }
    }
}
