// Working replacement for FairyGUI's Container: a display object holding others in drawing order.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class Container : DisplayObject
    {
        public RenderMode renderMode;
        public Camera renderCamera;
        internal readonly List<DisplayObject> children = new List<DisplayObject>();
        internal UIPanel panel;
        private readonly bool ownsRootObject;

        public Container()
        {
        }

        // A root container that lives on a GameObject of its own (the stage, a UI panel).
        internal Container(GameObject rootObject)
        {
            go = rootObject;
            ownsRootObject = true;
        }

        internal override bool isRoot { get { return ownsRootObject; } }

        public DisplayObject AddChild(DisplayObject child)
        {
            return AddChildAt(child, children.Count);
        }

        internal DisplayObject AddChildAt(DisplayObject child, int index)
        {
            if (child.parent == this)
                children.Remove(child);
            else if (child.parent != null)
                child.parent.RemoveChild(child);
            children.Insert(Mathf.Clamp(index, 0, children.Count), child);
            if (child.parent != this)
            {
                child.parent = this;
                child.AttachGameObject();
            }
            return child;
        }

        public DisplayObject RemoveChild(DisplayObject child)
        {
            if (child.parent == this)
            {
                children.Remove(child);
                child.parent = null;
                child.AttachGameObject();
            }
            return child;
        }

        // True for the container itself and anything below it.
        public bool Contains(DisplayObject child)
        {
            for (DisplayObject d = child; d != null; d = d.parent)
            {
                if (d == this)
                    return true;
            }
            return false;
        }
    }
}
