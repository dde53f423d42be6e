// The host's way into this replacement's input (not a FairyGUI class): taps, presses and releases on UI
// objects named by path (names from GRoot down, e.g. "登录/n1"; a list item also by its index; a first
// name may also be a component put straight on the stage or a UI panel's component), and a print of the
// shown UI tree and of where an object is on the screen. Stage.isTouchOnUI is true while a UI touch is held
// and in the frames of its release.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public static class HostInput
    {
        internal static InputEvent lastInput = new InputEvent(Vector2.zero);
        internal static int frame;
        private static int touchFrame = -10;
        private static bool holding;
        private static GObject pressed;

        internal static bool touchOnUI { get { return holding || frame <= touchFrame + 1; } }

        // Press then release: touch begin, touch end and click, each bubbling up from the object.
        public static string Tap(string path)
        {
            return Press(path) ?? Release(path);
        }

        public static string Press(string path)
        {
            string error;
            GObject target = Find(path, out error);
            if (target == null)
                return error;
            if (!TakesTouch(target))
                return path + " is hidden or takes no touch";
            holding = true;
            touchFrame = frame;
            pressed = target;
            Touch(target);
            foreach (GObject o in Chain(target))
                o.onTouchBegin.Call();
            return null;
        }

        // A release on the object that was pressed is also a click (a list item's click is the list's onClickItem).
        public static string Release(string path)
        {
            string error;
            GObject target = Find(path, out error);
            if (target == null)
                return error;
            GObject begun = pressed;
            holding = false;
            touchFrame = frame;
            pressed = null;
            Touch(target);
            List<GObject> chain = Chain(target);
            foreach (GObject o in chain)
                o.onTouchEnd.Call();
            Stage.inst.onTouchEnd.Call();
            if (begun != target || !TakesTouch(target))
                return null;
            for (int i = 0; i < chain.Count; i++)
            {
                chain[i].onClick.Call();
                GList list = i + 1 < chain.Count ? chain[i + 1] as GList : null;
                if (list != null)
                    list.ClickItem(chain[i]);
            }
            return null;
        }

        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            GRoot root = GRoot.inst;
            sb.AppendLine("GRoot " + root.width + "x" + root.height);
            foreach (GObject child in root.children)
                DumpObject(sb, child, 1, child.name);
            foreach (DisplayObject d in Stage.inst.children)
            {
                if (d.gOwner != null && d.gOwner != root)
                {
                    sb.AppendLine("Stage");
                    DumpObject(sb, d.gOwner, 1, d.gOwner.name);
                }
            }
            foreach (UIPanel panel in UIPanel.panels)
            {
                if (UIPanel.IsActive(panel) && panel.ui != null)
                {
                    sb.AppendLine("UIPanel " + panel.gameObject.name);
                    DumpObject(sb, panel.ui, 1, panel.ui.name);
                }
            }
            return sb.ToString();
        }

        // The object's rectangle on the screen (UI coordinates, origin top-left) and its centre.
        public static string Where(string path)
        {
            string error;
            GObject target = Find(path, out error);
            if (target == null)
                return error;
            Vector2 a = target.LocalToGlobal(Vector2.zero), b = target.LocalToGlobal(new Vector2(target.width, target.height));
            Vector2 c = target.LocalToGlobal(new Vector2(target.width / 2, target.height / 2));
            return string.Format("{0}: ({1:0},{2:0})-({3:0},{4:0}) centre ({5:0},{6:0})", path, a.x, a.y, b.x, b.y, c.x, c.y);
        }

        internal static void Clear()
        {
            holding = false;
            pressed = null;
        }

        private static void Touch(GObject target)
        {
            lastInput = new InputEvent(target.LocalToGlobal(new Vector2(target.width / 2, target.height / 2)));
        }

        // The object and its ancestors, as the event bubbles.
        private static List<GObject> Chain(GObject target)
        {
            List<GObject> chain = new List<GObject>();
            for (GObject o = target; o != null; o = o.parent)
                chain.Add(o);
            return chain;
        }

        private static bool TakesTouch(GObject target)
        {
            for (GObject o = target; o != null; o = o.parent)
            {
                if (!o.shown || !o.takesTouch)
                    return false;
            }
            return target.displayObject.onStage;
        }

        private static GObject Find(string path, out string error)
        {
            string[] names = path.Split('/');
            GObject found = null;
            foreach (GObject top in Tops())
            {
                if (top.name == names[0] && (found == null || (!found.shown && top.shown)))
                    found = top;
            }
            for (int i = 1; found != null && i < names.Length; i++)
            {
                GComponent com = found as GComponent;
                found = com != null ? com.GetChild(names[i]) : null;
                int index;
                if (found == null && com is GList && int.TryParse(names[i], out index) && index >= 0 && index < com.numChildren)
                    found = com.GetChildAt(index);
            }
            error = found == null ? "no UI object at " + path : null;
            return found;
        }

        // Top objects, the uppermost first.
        private static IEnumerable<GObject> Tops()
        {
            List<GObject> tops = new List<GObject>();
            foreach (UIPanel panel in UIPanel.panels)
            {
                if (UIPanel.IsActive(panel) && panel.ui != null)
                    tops.Add(panel.ui);
            }
            foreach (DisplayObject d in Stage.inst.children)
            {
                if (d.gOwner != null && d.gOwner != GRoot.inst)
                    tops.Add(d.gOwner);
            }
            tops.AddRange(GRoot.inst.children);
            tops.Reverse();
            return tops;
        }

        private static void DumpObject(StringBuilder sb, GObject o, int depth, string label)
        {
            if (!o.shown)
                return;
            sb.Append(' ', depth * 2).Append(label).Append(' ').Append(o.GetType().Name);
            if (!string.IsNullOrEmpty(o.text))
                sb.Append(" \"").Append(o.text).Append('"');
            GLoader loader = o as GLoader;
            if (loader != null && loader.urlValue != null)
                sb.Append(" url=").Append(loader.urlValue);
            GImage image = o as GImage;
            if (image != null && image.fill < 1)
                sb.Append(" fill=").Append(image.fill.ToString("0.##"));
            GMovieClip clip = o as GMovieClip;
            if (clip != null)
                sb.Append(clip.isPlaying ? " playing" : " frame=" + clip.currentFrame);
            if (o.alpha < 1)
                sb.Append(" alpha=").Append(o.alpha.ToString("0.##"));
            if (!o.takesTouch)
                sb.Append(" untouchable");
            GComponent com = o as GComponent;
            if (com != null)
            {
                foreach (Controller c in com.controllers)
                    sb.Append(' ').Append(c.name).Append('=').Append(c.selectedIndex).Append('/').Append(c.pageCount);
                if (com is GList)
                    sb.Append(" items=").Append(com.numChildren);
            }
            sb.AppendLine();
            if (com == null)
                return;
            for (int i = 0; i < com.numChildren; i++)
            {
                GObject child = com.children[i];
                DumpObject(sb, child, depth + 1, com is GList ? "[" + i + "] " + child.name : child.name);
            }
        }
    }
}
