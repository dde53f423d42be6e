// Stand-in for Unity's Instantiate: clones a GameObject hierarchy with its components and their serialized field
// values (public or [SerializeField]; every field of the engine's own components); references to objects inside the
// cloned hierarchy point to their clones. Awake/OnEnable run once the clone is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : original as GameObject;
            if (source == null)
                return original.Copy();
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component && !(kv.Key is Transform))
                    CopyFields(kv.Key, kv.Value, map);
            if (parent != null)
                root.transform.SetParent(parent, false);
            if (setPose)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            Scenes.Adopt(root, parent != null ? parent.gameObject.sceneData : Scenes.TargetScene);
            Engine.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, null); // joins the scene once complete
            go.m_active = src.m_active;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(n);
                    map[c] = n;
                }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            Behaviour b = src as Behaviour;
            if (b != null)
                ((Behaviour)dst).m_enabled = b.m_enabled;
            for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Cloner).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || Serialized(f))
                        f.SetValue(dst, Value(f.GetValue(src), map));
            }
            Animator a = src as Animator;
            if (a != null)
                ((Animator)dst).runtimeAnimatorController = a.runtimeAnimatorController;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                return false;
            Type t = f.FieldType;
            if (t.IsArray)
                t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                t = t.GetGenericArguments()[0];
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            // A null value stays null, whereas Unity's serializer gives a null array, List or
            // [Serializable] class field an empty or newly built value in the clone.
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            object mapped;
            if (v is Object)
                return map.TryGetValue(v, out mapped) ? mapped : v;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++)
                    a.SetValue(Value(a.GetValue(i), map), i);
                return a;
            }
            // A dictionary is rebuilt entry by entry with its keys left unmapped, whereas Unity
            // does not serialize dictionaries at all.
            if (v is IList || v is IDictionary)
            {
                object n = Activator.CreateInstance(v.GetType());
                if (v is IList)
                    foreach (object e in (IList)v)
                        ((IList)n).Add(Value(e, map));
                else
                    foreach (DictionaryEntry e in (IDictionary)v)
                        ((IDictionary)n).Add(e.Key, Value(e.Value, map));
                return n;
            }
            if (!v.GetType().IsDefined(typeof(SerializableAttribute), false))
                return v;
            // The copy keeps the value's own runtime type, whereas Unity serializes a
            // [Serializable] class field as its declared type, so a derived instance would come
            // back as the base type.
            object copy = Activator.CreateInstance(v.GetType(), true);
            for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        f.SetValue(copy, Value(f.GetValue(v), map));
            return copy;
        }
    }
}
