// Working replacement for FairyGUI's UIPackage: reads a package description (JSON, a TextAsset from
// Resources) and builds its components. Format, e.g.:
//   {"name": "娃娃机", "components": {"登录": {"size": [1080, 1920], "children": [
//       {"name": "n1", "type": "button", "xy": [340, 1500], "size": [400, 140], "text": "开始"}]}}}
// A component: type (component|button), size, controllers {"c1": pages}, children [...], transitions
// {"t1": seconds | {"duration", "labels": {"label": time}, "items": [{"time", "label", "target",
// "xy"|"size"|"scale"|"alpha"|"rotation"|"visible": value}]}}.
// A child: name, type (image|graph|text|button|component|list|loader|movieclip|group) or src (a
// component of the package), xy, size, pivot [x, y], anchor, text, fontSize, visible, touchable,
// gear "c1:0,2" (shown on those pages), page "c1:1" (a tab: a click selects that page of the component's
// controller), group (name of a group sibling), filter "color", url;
// movieclip: frames, interval; list: item (component name), layout (row|column|flow), columns,
// gap [column, line]; a component or button child may also carry its own controllers, children
// and transitions.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        private static readonly Dictionary<string, UIPackage> packages = new Dictionary<string, UIPackage>();
        private readonly string name;
        private readonly Dictionary<string, JsonElement> components = new Dictionary<string, JsonElement>();

        private UIPackage(JsonElement root)
        {
            name = root.GetProperty("name").GetString();
            foreach (JsonProperty c in root.GetProperty("components").EnumerateObject())
                components[c.Name] = c.Value;
        }

        public static UIPackage AddPackage(string descFilePath)
        {
            Stage.Hook();
            TextAsset asset = Resources.Load(descFilePath) as TextAsset;
            if (asset == null)
                throw new ArgumentException("UI package not found: " + descFilePath);
            UIPackage pkg = new UIPackage(JsonDocument.Parse(asset.text).RootElement);
            UIPackage loaded;
            if (packages.TryGetValue(pkg.name, out loaded))
                return loaded;
            packages[pkg.name] = pkg;
            return pkg;
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage pkg;
            if (!packages.TryGetValue(pkgName, out pkg) || !pkg.components.ContainsKey(resName))
            {
                Debug.LogWarningFormat("FairyGUI: resource not found - {0} in {1}", resName, pkgName);
                return null;
            }
            return pkg.Build(default(JsonElement), resName, resName);
        }

        // "ui://package/component"
        internal static GObject CreateObjectFromURL(string url)
        {
            string[] parts = url.Substring("ui://".Length).Split('/');
            return CreateObject(parts[0], parts[1]);
        }

        private GObject Build(JsonElement def, string objName, string src)
        {
            JsonElement srcDef = default(JsonElement);
            string type = Str(def, "type");
            if (src != null)
            {
                srcDef = components[src];
                type = Str(srcDef, "type") ?? type;
            }
            GObject obj = New(type);
            obj.name = objName;
            if (src != null)
            {
                obj.resourceURL = "ui://" + name + "/" + src;
                Fill(obj, srcDef);
            }
            if (def.ValueKind == JsonValueKind.Object)
                Fill(obj, def);
            return obj;
        }

        private static GObject New(string type)
        {
            switch (type)
            {
                case "button": return new GButton();
                case "graph": return new GGraph();
                case "text": return new GTextField();
                case "list": return new GList();
                case "loader": return new GLoader();
                case "movieclip": return new GMovieClip();
                case "group": return new GGroup();
                case "image": return new GImage();
                default: return new GComponent();
            }
        }

        private void Fill(GObject obj, JsonElement def)
        {
            float[] v;
            if ((v = Floats(def, "size")) != null)
                obj.SetSize(v[0], v[1]);
            if ((v = Floats(def, "xy")) != null)
                obj.SetXY(v[0], v[1]);
            if ((v = Floats(def, "pivot")) != null)
                obj.SetPivot(v[0], v[1], Bool(def, "anchor", false));
            JsonElement e;
            obj.visible = Bool(def, "visible", obj.visible);
            if (def.TryGetProperty("touchable", out e))
                obj.touchable = e.GetBoolean();
            if (Str(def, "text") != null)
                obj.text = Str(def, "text");
            if (Str(def, "filter") == "color")
                obj.filterValue = new ColorFilter();
            GTextField tf = obj as GTextField;
            if (tf != null && def.TryGetProperty("fontSize", out e))
                tf.fontSize = e.GetSingle();
            GLoader loader = obj as GLoader;
            if (loader != null && Str(def, "url") != null)
                loader.urlValue = Str(def, "url");
            GMovieClip clip = obj as GMovieClip;
            if (clip != null && def.TryGetProperty("frames", out e))
                clip.frameCount = e.GetInt32();
            if (clip != null && def.TryGetProperty("interval", out e))
                clip.interval = e.GetSingle();
            GList list = obj as GList;
            if (list != null)
                FillList(list, def);
            GComponent com = obj as GComponent;
            if (com != null)
                FillComponent(com, def);
        }

        private void FillList(GList list, JsonElement def)
        {
            JsonElement e;
            if (Str(def, "item") != null)
                list.defaultItem = "ui://" + name + "/" + Str(def, "item");
            list.layout = Str(def, "layout") ?? list.layout;
            if (def.TryGetProperty("columns", out e))
                list.columnCount = e.GetInt32();
            float[] gap = Floats(def, "gap");
            if (gap != null)
            {
                list.columnGap = (int)gap[0];
                list.lineGap = (int)gap[1];
            }
        }

        private void FillComponent(GComponent com, JsonElement def)
        {
            JsonElement e;
            if (def.TryGetProperty("controllers", out e))
            {
                foreach (JsonProperty c in e.EnumerateObject())
                    com.controllers.Add(new Controller(com, c.Name, c.Value.GetInt32()));
            }
            if (def.TryGetProperty("children", out e))
            {
                foreach (JsonElement c in e.EnumerateArray())
                {
                    GObject child = Build(c, Str(c, "name"), Str(c, "src"));
                    com.AddChild(child);
                    string gear = Str(c, "gear");
                    if (gear != null)
                    {
                        string[] parts = gear.Split(':');
                        child.gearController = com.GetController(parts[0]);
                        child.gearPages = Array.ConvertAll(parts[1].Split(','), int.Parse);
                    }
                    string page = Str(c, "page");
                    if (page != null)
                    {
                        Controller tabs = com.GetController(page.Split(':')[0]);
                        int index = int.Parse(page.Split(':')[1]);
                        child.onClick.Add(() => tabs.selectedIndex = index);
                    }
                }
                foreach (JsonElement c in e.EnumerateArray())
                {
                    if (Str(c, "group") != null)
                        com.GetChild(Str(c, "name")).group = (GGroup)com.GetChild(Str(c, "group"));
                }
                com.SyncChildren();
            }
            if (def.TryGetProperty("transitions", out e))
            {
                foreach (JsonProperty t in e.EnumerateObject())
                    com.transitions.Add(BuildTransition(com, t.Name, t.Value));
            }
        }

        private static Transition BuildTransition(GComponent com, string tname, JsonElement def)
        {
            if (def.ValueKind == JsonValueKind.Number)
                return new Transition(com, tname, def.GetSingle());
            Transition t = new Transition(com, tname, def.GetProperty("duration").GetSingle());
            JsonElement e;
            if (def.TryGetProperty("labels", out e))
            {
                foreach (JsonProperty l in e.EnumerateObject())
                    t.labels[l.Name] = l.Value.GetSingle();
            }
            if (def.TryGetProperty("items", out e))
            {
                foreach (JsonElement i in e.EnumerateArray())
                {
                    Transition.Item item = new Transition.Item { label = Str(i, "label"), target = Str(i, "target") };
                    item.time = i.TryGetProperty("time", out e) ? e.GetSingle() : 0;
                    foreach (string prop in new[] { "xy", "size", "scale", "alpha", "rotation", "visible" })
                    {
                        if (!i.TryGetProperty(prop, out e))
                            continue;
                        item.prop = prop;
                        item.value = Floats(i, prop) ?? new[] { e.ValueKind == JsonValueKind.False ? 0f : e.ValueKind == JsonValueKind.True ? 1f : e.GetSingle() };
                    }
                    if (item.label != null && !t.labels.ContainsKey(item.label))
                        t.labels[item.label] = item.time;
                    t.items.Add(item);
                }
            }
            return t;
        }

        private static string Str(JsonElement def, string key)
        {
            JsonElement e;
            return def.ValueKind == JsonValueKind.Object && def.TryGetProperty(key, out e) ? e.GetString() : null;
        }

        private static bool Bool(JsonElement def, string key, bool fallback)
        {
            JsonElement e;
            return def.TryGetProperty(key, out e) ? e.GetBoolean() : fallback;
        }

        private static float[] Floats(JsonElement def, string key)
        {
            JsonElement e;
            if (!def.TryGetProperty(key, out e) || e.ValueKind != JsonValueKind.Array)
                return null;
            List<float> values = new List<float>();
            foreach (JsonElement f in e.EnumerateArray())
                values.Add(f.GetSingle());
            return values.ToArray();
        }
    }
}
