// Working replacement for FairyGUI's GList: a scrolling component whose items come from a pool, laid out
// in a row, a column or rows of columnCount (flow), rendered by itemRenderer and clicked via onClickItem.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GList : GComponent
    {
        public ListItemRenderer itemRenderer;
        public bool scrollItemToViewOnClick = true;
        internal string defaultItem;
        internal string layout = "column";
        private readonly Dictionary<string, Stack<GObject>> pool = new Dictionary<string, Stack<GObject>>();
        private int columns, colGap, rowGap;

        public GList()
        {
            scrollPaneValue = new ScrollPane(this);
            onClickItem = new EventListener(this);
        }

        public EventListener onClickItem { get; private set; }

        public int columnCount { set { columns = value; Layout(); } }

        public int columnGap
        {
            get { return colGap; }
            set { colGap = value; Layout(); }
        }

        public int lineGap
        {
            get { return rowGap; }
            // This setter is internal and stores the gap without laying out again, whereas
            // FairyGUI's lineGap can be set from outside and updates the layout.
            internal set { rowGap = value; }
        }

        public GObject AddItemFromPool()
        {
            return AddItemFromPool(defaultItem);
        }

        public GObject AddItemFromPool(string url)
        {
            Stack<GObject> stack;
            // A null url is not replaced by defaultItem here and makes the pool lookup throw,
            // while FairyGUI falls back to the default item.
            GObject item = pool.TryGetValue(url, out stack) && stack.Count > 0 ? stack.Pop() : UIPackage.CreateObjectFromURL(url);
            return AddChild(item);
        }

        public void RemoveChildrenToPool()
        {
            while (numChildren > 0)
                RemoveChildToPool(GetChildAt(numChildren - 1));
        }

        private void RemoveChildToPool(GObject item)
        {
            RemoveChild(item);
            Stack<GObject> stack;
            if (!pool.TryGetValue(item.resourceURL, out stack))
                pool[item.resourceURL] = stack = new Stack<GObject>();
            stack.Push(item);
        }

        // Grows from the pool or shrinks into it, then renders every item.
        public int numItems
        {
            get { return numChildren; }
            set
            {
                while (numChildren < value)
                    AddItemFromPool();
                while (numChildren > value)
                    RemoveChildToPool(GetChildAt(numChildren - 1));
                if (itemRenderer != null)
                {
                    for (int i = 0; i < value; i++)
                        itemRenderer(i, GetChildAt(i));
                }
            }
        }

        public void ScrollToView(int index)
        {
            ScrollToView(index, false, false);
        }

        public void ScrollToView(int index, bool ani, bool setFirst)
        {
            scrollPane.ScrollToView(GetChildAt(index), ani, setFirst);
        }

        /// <summary>
        /// A click only scrolls and calls onClickItem here; the selection that FairyGUI's list
        /// updates on a click is not kept.
        /// </summary>
        internal void ClickItem(GObject item)
        {
            if (scrollItemToViewOnClick)
                scrollPane.ScrollToView(item, true, false);
            onClickItem.Call(item);
        }

        internal override void OnChildrenChanged()
        {
            Layout();
        }

        internal override void OnSizeChanged()
        {
            Layout();
        }

        private void Layout()
        {
            if (scrollPane == null)
                return;
            float x = 0, y = 0, lineHeight = 0, right = 0, bottom = 0;
            int inLine = 0;
            foreach (GObject item in children)
            {
                if (layout == "flow" && inLine > 0 && (columns > 0 ? inLine >= columns : x + item.width > width))
                {
                    x = 0;
                    y += lineHeight + rowGap;
                    lineHeight = 0;
                    inLine = 0;
                }
                item.SetXY(x, y);
                right = Mathf.Max(right, x + item.width);
                bottom = Mathf.Max(bottom, y + item.height);
                if (layout == "column")
                    y += item.height + rowGap;
                else
                {
                    x += item.width + colGap;
                    lineHeight = Mathf.Max(lineHeight, item.height);
                    inLine++;
                }
            }
            scrollPane.SetContentSize(right, bottom);
        }
    }
}
