// Working replacement for FairyGUI's GComponent: a GObject holding children, controllers and transitions.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    /// <summary>
    /// Mirrors each child add, remove and reorder into its Container's display list. A controller
    /// page change just calls SyncTransform on each child's display object, while FairyGUI's
    /// GComponent has each child handle the change through its gears.
    /// </summary>
    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        internal readonly List<Controller> controllers = new List<Controller>();
        internal readonly List<Transition> transitions = new List<Transition>();
        internal ScrollPane scrollPaneValue;

        internal override DisplayObject CreateDisplayObject()
        {
            return new Container();
        }

        internal Container container { get { return (Container)displayObject; } }

        public ScrollPane scrollPane { get { return scrollPaneValue; } }

        public int numChildren { get { return children.Count; } }

        // Adding a child that is already here moves it to the top.
        public GObject AddChild(GObject child)
        {
            if (child.parent != null && child.parent != this)
                child.parent.RemoveChild(child);
            children.Remove(child);
            children.Add(child);
            child.parent = this;
            container.AddChildAt(child.displayObject, children.Count - 1);
            OnChildrenChanged();
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            if (children.Remove(child))
            {
                child.parent = null;
                container.RemoveChild(child.displayObject);
                OnChildrenChanged();
            }
            return child;
        }

        internal virtual void OnChildrenChanged()
        {
        }

        public GObject GetChild(string name)
        {
            return children.Find(c => c.name == name);
        }

        public GObject GetChildAt(int index)
        {
            if (index < 0 || index >= children.Count)
                throw new ArgumentOutOfRangeException("index", "Invalid child index " + index);
            return children[index];
        }

        public int GetChildIndex(GObject child)
        {
            return children.IndexOf(child);
        }

        public void SetChildIndex(GObject child, int index)
        {
            if (!children.Remove(child))
                throw new ArgumentException("Not a child of this container");
            index = Math.Max(0, Math.Min(index, children.Count));
            children.Insert(index, child);
            container.AddChildAt(child.displayObject, index);
            OnChildrenChanged();
        }

        public Controller GetController(string name)
        {
            return controllers.Find(c => c.name == name);
        }

        public Controller GetControllerAt(int index)
        {
            return controllers[index];
        }

        public Transition GetTransition(string name)
        {
            return transitions.Find(t => t.name == name);
        }

        // Children follow a page change of a controller that gears them.
        internal void SyncChildren()
        {
            foreach (GObject child in children)
                child.displayObject.SyncTransform();
        }

        public override void Dispose()
        {
            if (disposed)
                return;
            foreach (Transition t in transitions)
                t.Stop(false, false);
            foreach (GObject child in children.ToArray())
                child.Dispose();
            base.Dispose();
        }
    }
}
