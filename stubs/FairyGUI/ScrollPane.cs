// Working replacement for FairyGUI's ScrollPane: the scroll position of a component's content inside its
// view; moves are immediate (the host has no animation frames to show) and fire onScroll.
using UnityEngine;

namespace FairyGUI
{
    public class ScrollPane : EventDispatcher
    {
        internal float posX, posY;
        private readonly GComponent owner;
        private float contentW, contentH, step = 25;

        internal ScrollPane(GComponent owner)
        {
            this.owner = owner;
            onScroll = new EventListener(this);
        }

        public EventListener onScroll { get; private set; }

        // The host drives the UI by taps only, so no pane is ever being dragged.
        public static ScrollPane draggingPane { get { return null; } }

        public float contentWidth { get { return contentW; } }

        public float scrollingPosX { get { return posX; } }

        public float scrollStep { set { step = value; } }

        public bool snapToItem { set { } }

        public float percX { set { SetPos(value * (contentW - owner.width), posY); } }

        public void ScrollLeft(float ratio, bool ani) { SetPos(posX - step * ratio, posY); }

        public void ScrollRight(float ratio, bool ani) { SetPos(posX + step * ratio, posY); }

        public void SetPosY(float value, bool ani) { SetPos(posX, value); }

        // Pages are one view wide.
        public void SetCurrentPageX(int value, bool ani) { SetPos(value * owner.width, posY); }

        public void ScrollToView(GObject obj, bool ani) { ScrollToView(obj, ani, false); }

        // Brings obj into the view; setFirst puts it at the view's start.
        internal void ScrollToView(GObject obj, bool ani, bool setFirst)
        {
            float x = posX, y = posY;
            if (setFirst || obj.x < x)
                x = obj.x;
            else if (obj.x + obj.width > x + owner.width)
                x = obj.x + obj.width - owner.width;
            if (setFirst || obj.y < y)
                y = obj.y;
            else if (obj.y + obj.height > y + owner.height)
                y = obj.y + obj.height - owner.height;
            SetPos(x, y);
        }

        internal void SetContentSize(float w, float h)
        {
            contentW = w;
            contentH = h;
            SetPos(posX, posY);
        }

        private void SetPos(float x, float y)
        {
            x = Mathf.Clamp(x, 0, Mathf.Max(0, contentW - owner.width));
            y = Mathf.Clamp(y, 0, Mathf.Max(0, contentH - owner.height));
            if (x == posX && y == posY)
                return;
            posX = x;
            posY = y;
            owner.SyncChildren();
            onScroll.Call();
        }
    }
}
