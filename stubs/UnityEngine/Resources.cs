// Stand-in for Unity's Resources: assets come from the folder Resources/ beside the running program.
//   Text asset: any file "<path>.<ext>" (or "<path>"), read as UTF-8 text.
//   Prefab: "<path>.prefab", JSON for one object and its children (all keys optional):
//     {"name": "Ball", "active": true, "layer": 8, "tag": "MainCamera", "position": [0,1,0], "rotation": [0,90,0],
//      "scale": [1,1,1], "components": ["Rigidbody", {"type": "SphereCollider", "radius": 0.2},
//      {"type": "DollManager", "ballPrefab": "Prefabs/Ball", "center": "@Body/Center"}], "children": [{"name": "Body"}]}
//     position/rotation (Euler degrees)/scale are local. A component is a type name (resolved over the loaded
//     assemblies) or an object whose other keys set its fields or properties: numbers, strings, booleans, enum
//     names, [x,y,z(,w)] vectors/colours, lists, nested objects; for an Object-typed value a string "@a/b" names an
//     object of this prefab by path from its root ("@" = the root), any other string is a Resources path.
//   Animator controller: "<path>.controller", JSON (all keys optional):
//     {"clip": {"name": "Take", "length": 2, "loop": false, "events": [{"time": 0, "functionName": "OnAnimStart"}]},
//      "states": [{"name": "Idle", "length": 1, "behaviours": ["IdleAnimBehaviour"]}],
//      "transitions": [{"from": "Idle", "to": "Act", "trigger": "IdleAct", "duration": 0.1}, {"from": "Act", "to": "Idle"}]}
//     The first state is the default one; a transition fires on its trigger, on its bool parameter, or with neither
//     when the state's normalized time reaches 1; "from": "*" is any state.
// A missing prefab gives a blank GameObject named after the asset; a missing controller one clip of 1 s; materials,
// textures and other art are blank placeholders named after the asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Resources
    {
        static readonly Dictionary<string, List<Object>> cache = new Dictionary<string, List<Object>>();

        internal static void Reset() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        internal static Object Load(string path, Type type)
        {
            List<Object> loaded;
            if (!cache.TryGetValue(path, out loaded))
                cache[path] = loaded = new List<Object>();
            Object o = loaded.Find(x => x && type.IsInstanceOfType(x));
            if (o == null && (o = Loader.Load(path, type)) != null)
                loaded.Add(o);
            return o;
        }
    }

    internal static class Loader
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string FindFile(string path, string ext)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
                return null;
            return Directory.GetFiles(dir).Where(f => ext != null ? Path.GetFileName(f) == name + ext
                : Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f).FirstOrDefault();
        }

        internal static Object Load(string path, Type type)
        {
            string assetName = Path.GetFileName(path);
            bool any = type == typeof(Object);
            string file;
            if ((any || type == typeof(GameObject)) && (file = FindFile(path, ".prefab")) != null)
                return Prefab(assetName, (Dictionary<string, object>)Json.Parse(File.ReadAllText(file)));
            if ((any || type == typeof(RuntimeAnimatorController)) && (file = FindFile(path, ".controller")) != null)
                return Controller(assetName, Json.Parse(File.ReadAllText(file)) as Dictionary<string, object>);
            if ((any || type == typeof(TextAsset)) && (file = FindFile(path, null)) != null)
                return new TextAsset { name = assetName, text = File.ReadAllText(file) };
            if (any || type == typeof(GameObject))
                return new GameObject(assetName, null);
            if (type == typeof(RuntimeAnimatorController))
                return Controller(assetName, null);
            if (type == typeof(TextAsset) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            Object blank = (Object)Activator.CreateInstance(type);
            blank.name = assetName;
            return blank;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // A component or StateMachineBehaviour type by name or full name, from any loaded assembly.
        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
                return found;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in all)
                    if ((t.Name == name || t.FullName == name) && typeof(Object).IsAssignableFrom(t))
                        return types[name] = t;
            }
            throw new ArgumentException("No component type named " + name);
        }

        static RuntimeAnimatorController Controller(string name, Dictionary<string, object> d)
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController { name = name };
            object v = null;
            AnimationClip clip = new AnimationClip { name = name };
            if (d != null && d.TryGetValue("clip", out v))
                Json.Fill(clip, (Dictionary<string, object>)v, null);
            c.animationClips = new[] { clip };
            if (d != null && d.TryGetValue("states", out v))
                c.states.AddRange((List<AnimatorControllerState>)Json.Convert(v, typeof(List<AnimatorControllerState>), null));
            if (d != null && d.TryGetValue("transitions", out v))
                c.transitions.AddRange((List<AnimatorControllerTransition>)Json.Convert(v, typeof(List<AnimatorControllerTransition>), null));
            return c;
        }

        static GameObject Prefab(string assetName, Dictionary<string, object> d)
        {
            List<KeyValuePair<Component, Dictionary<string, object>>> fields = new List<KeyValuePair<Component, Dictionary<string, object>>>();
            GameObject root = Build(d, assetName, null, fields);
            Func<string, Type, object> resolve = (s, t) =>
            {
                if (!s.StartsWith("@"))
                    return Resources.Load(s.Trim(), t == typeof(Object) ? typeof(GameObject) : t);
                Transform tr = s.Length == 1 ? root.transform : root.transform.Find(s.Substring(1));
                if (tr == null)
                    throw new ArgumentException("Prefab " + assetName + " has no object " + s);
                return t == typeof(GameObject) ? (object)tr.gameObject : tr.gameObject.GetComponent(t);
            };
            foreach (KeyValuePair<Component, Dictionary<string, object>> f in fields)
                Json.Fill(f.Key, f.Value, resolve);
            return root;
        }

        static GameObject Build(Dictionary<string, object> d, string name, Transform parent, List<KeyValuePair<Component, Dictionary<string, object>>> fields)
        {
            object v;
            GameObject go = new GameObject(d.TryGetValue("name", out v) ? (string)v : name, null);
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (d.TryGetValue("active", out v)) go.m_active = (bool)v;
            if (d.TryGetValue("layer", out v)) go.layer = Convert.ToInt32(v);
            if (d.TryGetValue("tag", out v)) go.tag = (string)v;
            if (d.TryGetValue("position", out v)) go.transform.localPosition = (Vector3)Json.Convert(v, typeof(Vector3), null);
            if (d.TryGetValue("rotation", out v)) go.transform.localRotation = (Quaternion)Json.Convert(v, typeof(Quaternion), null);
            if (d.TryGetValue("scale", out v)) go.transform.localScale = (Vector3)Json.Convert(v, typeof(Vector3), null);
            if (d.TryGetValue("components", out v))
                foreach (object c in (List<object>)v)
                {
                    Dictionary<string, object> cd = c as Dictionary<string, object>;
                    Type type = FindType(cd != null ? (string)cd["type"] : (string)c);
                    Component comp = type == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(type, true);
                    if (comp != go.transform)
                        go.Attach(comp);
                    if (cd != null)
                    {
                        cd = new Dictionary<string, object>(cd);
                        cd.Remove("type");
                        fields.Add(new KeyValuePair<Component, Dictionary<string, object>>(comp, cd));
                    }
                }
            if (d.TryGetValue("children", out v))
                foreach (object c in (List<object>)v)
                    Build((Dictionary<string, object>)c, "GameObject", go.transform, fields);
            return go;
        }
    }
}
