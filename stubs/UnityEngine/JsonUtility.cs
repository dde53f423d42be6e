// Stand-in for Unity's JsonUtility: public and [SerializeField] fields of plain types, enums, lists, arrays and
// nested [Serializable] classes, as Unity serializes them. Json (below) is the small JSON reader that the
// resource loader also uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A string is read as an enum member's name here, as well as a number; Unity's JsonUtility
    /// reads enums only as their numbers.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            StringBuilder sb = new StringBuilder();
            if (obj != null)
                Json.Write(sb, obj);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)Json.Convert(Json.Parse(json), typeof(T), null);
        }
    }

    internal static class Json
    {
        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            List<FieldInfo> l = new List<FieldInfo>();
            for (; t != null && t != typeof(object) && !(t.Assembly == typeof(Json).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                l.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f =>
                    (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly));
            return l;
        }

        static bool Serializable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsDefined(typeof(SerializableAttribute), false)
                || (t.IsArray && t.GetArrayRank() == 1) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        internal static void Write(StringBuilder sb, object v)
        {
            if (v == null)
                sb.Append("null");
            else if (v is string)
            {
                sb.Append('"');
                foreach (char c in (string)v)
                {
                    if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                    else if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                    else sb.Append(c);
                }
                sb.Append('"');
            }
            else if (v is bool)
                sb.Append((bool)v ? "true" : "false");
            else if (v is Enum)
                sb.Append(System.Convert.ToInt64(v));
            else if (v is float || v is double)
                sb.Append(System.Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture));
            else if (v.GetType().IsPrimitive)
                sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is IList)
            {
                sb.Append('[');
                bool first = true;
                foreach (object e in (IList)v)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, e);
                }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                foreach (FieldInfo f in Fields(v.GetType()))
                {
                    if (!Serializable(f.FieldType) && !(f.FieldType.IsValueType && f.FieldType.Assembly == typeof(Json).Assembly))
                        continue;
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, f.Name);
                    sb.Append(':');
                    object fv = f.GetValue(v);
                    if (fv == null && !f.FieldType.IsArray && f.FieldType != typeof(string) && !typeof(IList).IsAssignableFrom(f.FieldType))
                        fv = Activator.CreateInstance(f.FieldType, true);
                    Write(sb, fv ?? (f.FieldType == typeof(string) ? (object)"" : new object[0]));
                }
                sb.Append('}');
            }
        }

        // Converts a parsed value to the given type; resolve (may be null) turns a string into a UnityEngine.Object.
        internal static object Convert(object node, Type t, Func<string, Type, object> resolve)
        {
            if (t.IsEnum)
                return node is string ? Enum.Parse(t, (string)node) : Enum.ToObject(t, System.Convert.ToInt64(node));
            if (t == typeof(string))
                return node == null ? null : node.ToString();
            if (t.IsPrimitive)
                return System.Convert.ChangeType(node, t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
                return resolve != null && node is string ? resolve((string)node, t) : null;
            if (node == null)
                return null;
            List<object> list = node as List<object>;
            // A JSON array is also accepted for these four types, with missing entries as 0, a
            // Quaternion read as Euler angles in degrees and a missing alpha as 1; Unity reads
            // them only as objects with named components.
            if (list != null && (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color)))
            {
                float[] f = new float[4];
                for (int i = 0; i < list.Count && i < 4; i++)
                    f[i] = System.Convert.ToSingle(list[i], CultureInfo.InvariantCulture);
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
                return new Color(f[0], f[1], f[2], list.Count > 3 ? f[3] : 1f);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (object item in list ?? new List<object>())
                    l.Add(Convert(item, e, resolve));
                if (!t.IsArray)
                    return l;
                Array a = Array.CreateInstance(e, l.Count);
                l.CopyTo(a, 0);
                return a;
            }
            object o = Activator.CreateInstance(t, true);
            Fill(o, node as Dictionary<string, object>, resolve);
            return o;
        }

        // Sets the fields (or, for the engine's own types, properties) named in the map.
        internal static void Fill(object o, Dictionary<string, object> map, Func<string, Type, object> resolve)
        {
            if (map == null)
                return;
            foreach (KeyValuePair<string, object> kv in map)
            {
                for (Type t = o.GetType(); t != null; t = t.BaseType)
                {
                    const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    FieldInfo f = t.GetField(kv.Key, all);
                    // A key with no field falls back to a writable property on any type, which
                    // Unity's JsonUtility never sets.
                    PropertyInfo p = f == null ? t.GetProperty(kv.Key, all) : null;
                    if (f != null)
                        f.SetValue(o, Convert(kv.Value, f.FieldType, resolve));
                    else if (p != null && p.CanWrite)
                        p.SetValue(o, Convert(kv.Value, p.PropertyType, resolve));
                    else
                        continue;
                    break;
                }
            }
        }

        internal static object Parse(string s)
        {
            int i = 0;
            object v = Value(s, ref i);
            return v;
        }

        static void Skip(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
        }

        static object Value(string s, ref int i)
        {
            Skip(s, ref i);
            if (i >= s.Length)
                throw new ArgumentException("JSON parse error: unexpected end");
            char c = s[i];
            if (c == '{')
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                i++;
                Skip(s, ref i);
                if (s[i] == '}') { i++; return d; }
                while (true)
                {
                    Skip(s, ref i);
                    string key = (string)Value(s, ref i);
                    Skip(s, ref i);
                    // The character after a key is skipped without checking that it is a colon,
                    // and any character other than a closing brace or bracket after an item counts
                    // as a separator; Unity throws on malformed JSON.
                    i++; // ':'
                    d[key] = Value(s, ref i);
                    Skip(s, ref i);
                    if (s[i++] == '}') return d;
                }
            }
            if (c == '[')
            {
                List<object> l = new List<object>();
                i++;
                Skip(s, ref i);
                if (s[i] == ']') { i++; return l; }
                while (true)
                {
                    l.Add(Value(s, ref i));
                    Skip(s, ref i);
                    if (s[i++] == ']') return l;
                }
            }
            if (c == '"')
            {
                StringBuilder sb = new StringBuilder();
                for (i++; s[i] != '"'; i++)
                {
                    if (s[i] != '\\') { sb.Append(s[i]); continue; }
                    char e = s[++i];
                    if (e == 'u') { sb.Append((char)System.Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; }
                    else sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == 'b' ? '\b' : e == 'f' ? '\f' : e);
                }
                i++;
                return sb.ToString();
            }
            int start = i;
            while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0)
                i++;
            string word = s.Substring(start, i - start);
            if (word == "true") return true;
            if (word == "false") return false;
            if (word == "null") return null;
            return double.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
