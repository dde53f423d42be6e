// Working replacement for FairyGUI's GObject: one node of the UI tree, with its place, size, scale,
// pivot, rotation, alpha, shown and touch state, its events and DOTween tweens of those properties.
using DG.Tweening;
using UnityEngine;

namespace FairyGUI
{
    public class GObject : EventDispatcher
    {
        public string name = string.Empty;
        public object data;
        internal string resourceURL;
        internal Controller gearController;
        internal int[] gearPages;
        internal GGroup group;
        internal IFilter filterValue;
        internal bool disposed;
        private float _x, _y, _width, _height, _scaleX = 1, _scaleY = 1, _pivotX, _pivotY, _rotation, _alpha = 1;
        private bool _pivotAsAnchor, _visible = true, _touchable = true, _enabled = true;
        private string _text;

        public GObject()
        {
            displayObject = CreateDisplayObject();
            displayObject.gOwner = this;
            onClick = new EventListener(this);
            onTouchBegin = new EventListener(this);
            onTouchEnd = new EventListener(this);
        }

        internal virtual DisplayObject CreateDisplayObject()
        {
            return new DisplayObject();
        }

        public DisplayObject displayObject { get; private set; }

        public GComponent parent { get; internal set; }

        public EventListener onClick { get; private set; }

        public EventListener onTouchBegin { get; private set; }

        public EventListener onTouchEnd { get; private set; }

        public Vector3 position
        {
            get { return new Vector3(_x, _y, 0); }
            set { SetXY(value.x, value.y); }
        }

        internal float x { get { return _x; } }

        public float y { get { return _y; } }

        public float width { get { return _width; } }

        public float height
        {
            get { return _height; }
            set { SetSize(_width, value); }
        }

        public Vector2 size { set { SetSize(value.x, value.y); } }

        public Vector2 scale
        {
            get { return new Vector2(_scaleX, _scaleY); }
            set { SetScale(value.x, value.y); }
        }

        public float scaleY { set { SetScale(_scaleX, value); } }

        public Vector2 pivot { get { return new Vector2(_pivotX, _pivotY); } }

        public float pivotX { get { return _pivotX; } }

        public float pivotY { get { return _pivotY; } }

        public float rotation
        {
            get { return _rotation; }
            set { _rotation = value; displayObject.SyncTransform(); }
        }

        public float alpha
        {
            get { return _alpha; }
            // Unlike FairyGUI, the setter only stores the value and does not pass alpha on to the
            // display object.
            set { _alpha = value; }
        }

        public bool isDisposed { get { return disposed; } }

        public bool visible
        {
            get { return _visible; }
            set { _visible = value; displayObject.SyncTransform(); }
        }

        public bool touchable
        {
            set { _touchable = value; }
        }

        // A disabled object takes no touch, as in FairyGUI.
        public bool enabled
        {
            // Here the value is only stored, while FairyGUI's setter also grays the object and
            // sets touchable.
            set { _enabled = value; }
        }

        internal bool takesTouch { get { return _touchable && _enabled; } }

        /// <summary>
        /// The base object keeps any text set on it, while in FairyGUI a plain GObject's text is
        /// null and setting it does nothing.
        /// </summary>
        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public IFilter filter { get { return filterValue; } }

        // Shown when visible, on a page of its gear controller and in a shown group.
        internal bool shown
        {
            get
            {
                if (!_visible || (group != null && !group.shown))
                    return false;
                return gearController == null || System.Array.IndexOf(gearPages, gearController.selectedIndex) >= 0;
            }
        }

        public void SetXY(float xv, float yv)
        {
            _x = xv;
            _y = yv;
            displayObject.SyncTransform();
        }

        public void SetSize(float wv, float hv)
        {
            _width = wv;
            _height = hv;
            OnSizeChanged();
            displayObject.SyncTransform();
        }

        internal virtual void OnSizeChanged()
        {
        }

        public void SetScale(float wv, float hv)
        {
            _scaleX = wv;
            _scaleY = hv;
            displayObject.SyncTransform();
        }

        public void SetPivot(float xv, float yv)
        {
            SetPivot(xv, yv, false);
        }

        public void SetPivot(float xv, float yv, bool asAnchor)
        {
            _pivotX = xv;
            _pivotY = yv;
            _pivotAsAnchor = asAnchor;
            displayObject.SyncTransform();
        }

        internal Vector2 topLeft
        {
            get { return _pivotAsAnchor ? new Vector2(_x - _pivotX * _width, _y - _pivotY * _height) : new Vector2(_x, _y); }
        }

        // Scale and rotation (clockwise degrees, y down) turn about the pivot.
        internal Vector2 LocalToParentSpace(Vector2 p)
        {
            float px = _pivotX * _width, py = _pivotY * _height;
            Vector2 o = topLeft;
            float dx = (p.x - px) * _scaleX, dy = (p.y - py) * _scaleY;
            float r = _rotation * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector2(o.x + px + dx * c - dy * s, o.y + py + dx * s + dy * c);
        }

        internal Vector2 ParentSpaceToLocal(Vector2 q)
        {
            float px = _pivotX * _width, py = _pivotY * _height;
            Vector2 o = topLeft;
            float dx = q.x - o.x - px, dy = q.y - o.y - py;
            float r = _rotation * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            float ux = dx * c + dy * s, uy = -dx * s + dy * c;
            return new Vector2(px + (_scaleX != 0 ? ux / _scaleX : 0), py + (_scaleY != 0 ? uy / _scaleY : 0));
        }

        public Vector2 LocalToGlobal(Vector2 pt)
        {
            return displayObject.LocalToGlobal(pt);
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            return displayObject.GlobalToLocal(pt);
        }

        // From this object's space to targetSpace's (GRoot's when null).
        public Vector2 TransformPoint(Vector2 pt, GObject targetSpace)
        {
            return (targetSpace ?? GRoot.inst).GlobalToLocal(LocalToGlobal(pt));
        }

        public GButton asButton { get { return this as GButton; } }

        public GComponent asCom { get { return this as GComponent; } }

        public GGraph asGraph { get { return this as GGraph; } }

        public GGroup asGroup { get { return this as GGroup; } }

        public GImage asImage { get { return this as GImage; } }

        public GList asList { get { return this as GList; } }

        public GLoader asLoader { get { return this as GLoader; } }

        public GMovieClip asMovieClip { get { return this as GMovieClip; } }

        public GTextField asTextField { get { return this as GTextField; } }

        /// <summary>
        /// These tweens are DOTween tweeners, whereas FairyGUI's TweenMove and the other Tween
        /// methods return its own GTweener.
        /// </summary>
        public Tweener TweenMove(Vector2 endValue, float duration)
        {
            return DOTween.To(() => new Vector2(_x, _y), v => SetXY(v.x, v.y), endValue, duration);
        }

        public Tweener TweenMoveY(float endValue, float duration)
        {
            return DOTween.To(() => _y, v => SetXY(_x, v), endValue, duration);
        }

        public Tweener TweenScale(Vector2 endValue, float duration)
        {
            return DOTween.To(() => scale, v => SetScale(v.x, v.y), endValue, duration);
        }

        public Tweener TweenScaleY(float endValue, float duration)
        {
            return DOTween.To(() => _scaleY, v => SetScale(_scaleX, v), endValue, duration);
        }

        public Tweener TweenFade(float endValue, float duration)
        {
            return DOTween.To(() => _alpha, v => alpha = v, endValue, duration);
        }

        public Tweener TweenRotate(float endValue, float duration)
        {
            return DOTween.To(() => _rotation, v => rotation = v, endValue, duration);
        }

        public virtual void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (parent != null)
                parent.RemoveChild(this);
            displayObject.Destroy();
        }

        internal void ReplaceDisplayObject(DisplayObject obj)
        {
            Container c = displayObject.parent;
            int index = c != null ? c.children.IndexOf(displayObject) : -1;
            displayObject.gOwner = null;
            displayObject.Destroy();
            displayObject = obj;
            obj.gOwner = this;
            if (c != null)
                c.AddChildAt(obj, index);
            obj.SyncTransform();
        }
    }
}
