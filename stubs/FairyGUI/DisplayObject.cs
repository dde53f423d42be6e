// Working replacement for FairyGUI's DisplayObject: a node of the display list, placed by the GObject
// that owns it; its Unity GameObject is made when first asked for and follows the list from then on.
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Takes place, scale, rotation and shown state from its owning GObject, shifting points by any
    /// parent scroll pane and flipping y for the GameObject. That GameObject is made lazily on
    /// first access, whereas FairyGUI's DisplayObject makes it on construction; alpha here has no
    /// getter and, when owned, is passed to the GObject rather than stored.
    /// </summary>
    public class DisplayObject : EventDispatcher
    {
        internal GObject gOwner;
        internal Container parent;
        internal GameObject go;
        private float ownAlpha = 1;

        public DisplayObject()
        {
            onTouchEnd = new EventListener(this);
            onTouchMove = new EventListener(this);
        }

        public EventListener onTouchEnd { get; private set; }

        public EventListener onTouchMove { get; private set; }

        public float alpha
        {
            set
            {
                if (gOwner != null)
                    gOwner.alpha = value;
                else
                    ownAlpha = value;
            }
        }

        internal float ownAlphaValue { get { return ownAlpha; } }

        public Vector3 position
        {
            get
            {
                Vector2 p = gOwner != null ? gOwner.topLeft : Vector2.zero;
                return new Vector3(p.x, p.y, 0);
            }
        }

        public virtual float width { get { return gOwner != null ? gOwner.width : 0; } }

        public GameObject gameObject
        {
            get
            {
                if (go == null)
                {
                    go = new GameObject(gOwner != null && gOwner.name.Length > 0 ? gOwner.name : GetType().Name);
                    AttachGameObject();
                }
                return go;
            }
        }

        internal virtual bool isRoot { get { return false; } }

        // Puts the GameObject under the parent's, or makes it a kept root when off the list.
        internal void AttachGameObject()
        {
            if (go == null || isRoot)
                return;
            if (parent != null)
                go.transform.SetParent(parent.gameObject.transform);
            else
            {
                go.transform.SetParent(null);
                Object.DontDestroyOnLoad(go);
            }
            SyncTransform();
        }

        // Copies place, scale, rotation and shown state to the GameObject (1 unit = 1 pixel, y up).
        internal void SyncTransform()
        {
            if (go == null || isRoot)
                return;
            Vector2 origin = LocalToParent(Vector2.zero);
            go.transform.localPosition = new Vector3(origin.x, -origin.y, 0);
            if (gOwner != null)
            {
                go.transform.localScale = new Vector3(gOwner.scale.x, gOwner.scale.y, 1);
                go.transform.localRotation = Quaternion.Euler(0, 0, -gOwner.rotation);
            }
            bool active = parent != null && (gOwner == null || gOwner.shown);
            if (go.activeSelf != active)
                go.SetActive(active);
        }

        internal void Destroy()
        {
            if (parent != null)
                parent.RemoveChild(this);
            if (go != null && !isRoot)
                Object.Destroy(go);
            go = null;
        }

        private ScrollPane parentScroll
        {
            get
            {
                GComponent com = parent != null ? parent.gOwner as GComponent : null;
                return com != null ? com.scrollPane : null;
            }
        }

        internal Vector2 LocalToParent(Vector2 p)
        {
            Vector2 q = gOwner != null ? gOwner.LocalToParentSpace(p) : p;
            ScrollPane sp = parentScroll;
            return sp == null ? q : new Vector2(q.x - sp.posX, q.y - sp.posY);
        }

        internal Vector2 ParentToLocal(Vector2 q)
        {
            ScrollPane sp = parentScroll;
            if (sp != null)
                q = new Vector2(q.x + sp.posX, q.y + sp.posY);
            return gOwner != null ? gOwner.ParentSpaceToLocal(q) : q;
        }

        internal Vector2 LocalToGlobal(Vector2 p)
        {
            for (DisplayObject d = this; d != null; d = d.parent)
                p = d.LocalToParent(p);
            return p;
        }

        internal Vector2 GlobalToLocal(Vector2 p)
        {
            if (parent != null)
                p = parent.GlobalToLocal(p);
            return ParentToLocal(p);
        }

        internal DisplayObject root
        {
            get
            {
                DisplayObject d = this;
                while (d.parent != null)
                    d = d.parent;
                return d;
            }
        }

        // On the stage, or in a UI panel whose GameObject is active.
        internal bool onStage
        {
            get
            {
                DisplayObject top = root;
                if (top is Stage)
                    return true;
                Container c = top as Container;
                return c != null && c.panel != null && UIPanel.IsActive(c.panel);
            }
        }
    }
}
