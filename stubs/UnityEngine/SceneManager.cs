// Stand-in for Unity's SceneManager: scenes are built by builders that the host registers per build index
// (EngineHost.RegisterScene); no scene files. LoadScene takes effect at the start of the next frame, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal int buildIndex;
        internal string name;
    }

    public struct Scene
    {
        internal SceneData data;

        public string name { get { return data == null ? null : data.name; } }
        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public bool IsValid() { return data != null; }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { data = Scenes.active }; }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return new Scene { data = Scenes.loaded.Find(s => s.buildIndex == buildIndex) };
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !Scenes.loaded.Contains(scene.data))
                return false;
            Scenes.active = scene.data;
            return true;
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            // An index with no registered builder throws here; Unity logs an error instead.
            if (!Scenes.builders.ContainsKey(sceneBuildIndex))
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not registered by the host");
            Scenes.pending.Add(new KeyValuePair<int, LoadSceneMode>(sceneBuildIndex, mode));
        }
    }
}

namespace UnityEngine
{
    using SceneManagement;

    internal static class Scenes
    {
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> builders = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static readonly List<KeyValuePair<int, LoadSceneMode>> pending = new List<KeyValuePair<int, LoadSceneMode>>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly SceneData keep = new SceneData { buildIndex = -1, name = "DontDestroyOnLoad" };
        internal static SceneData active, building;

        // Where a new GameObject goes: the scene being built, else the active scene.
        internal static SceneData TargetScene { get { return building ?? active; } }

        internal static void Reset()
        {
            loaded.Clear();
            pending.Clear();
            active = new SceneData { buildIndex = -1, name = "Untitled" };
            building = null;
            loaded.Add(active);
        }

        static Scenes() { Reset(); }

        internal static void KeepOnLoad(GameObject go)
        {
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            Move(go, keep);
        }

        internal static void Move(GameObject go, SceneData scene)
        {
            if (go.sceneData == null || scene == null)
                return;
            go.sceneData = scene;
            foreach (Transform t in go.transform.children)
                Move(t.gameObject, scene);
        }

        // Puts a finished clone (built outside any scene) into a scene, components and all.
        internal static void Adopt(GameObject go, SceneData scene)
        {
            go.sceneData = scene;
            if (scene != null)
                Engine.components.AddRange(go.components);
            foreach (Transform t in go.transform.children)
                Adopt(t.gameObject, scene);
        }

        internal static void LoadPending()
        {
            while (pending.Count > 0)
            {
                KeyValuePair<int, LoadSceneMode> p = pending[0];
                pending.RemoveAt(0);
                KeyValuePair<string, Action> b = builders[p.Key];
                SceneData scene = new SceneData { buildIndex = p.Key, name = b.Key };
                if (p.Value == LoadSceneMode.Single)
                {
                    foreach (Component c in Engine.components.ToArray())
                        if (c.gameObject.sceneData != keep && c.transform.parent == null)
                            Engine.DestroyNow(c.gameObject);
                    loaded.Clear();
                    active = scene;
                }
                loaded.Add(scene);
                building = scene;
                try
                {
                    b.Value();
                }
                finally
                {
                    building = null;
                }
            }
        }
    }
}
