// Stand-in for Unity's Input: one touch, set by the host, also seen as mouse button 0 (as on a phone).
// The host calls Input.SetTouch(position, phase) before a frame; a Began or Moved touch that the host does not
// update stays Stationary, an Ended touch is gone the frame after. The right mouse button (1) is held from the
// frame after SetRightButton(true) until the frame after SetRightButton(false).
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public class Input
    {
        static Touch current, pending;
        static bool touching, hasPending;
        static bool right, rightBefore, rightPending;
        static Vector3 mouse;

        public static void SetRightButton(bool down) { rightPending = down; }

        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            pending.position = position;
            pending.phase = phase;
            hasPending = true;
        }

        internal static void BeginFrame()
        {
            if (touching && (current.phase == TouchPhase.Ended || current.phase == TouchPhase.Canceled))
                touching = false;
            rightBefore = right;
            right = rightPending;
            Vector2 last = touching ? current.position : pending.position;
            if (hasPending)
            {
                current = pending;
                touching = true;
                hasPending = false;
            }
            else if (touching)
                current.phase = TouchPhase.Stationary;
            current.deltaPosition = current.position - last;
            if (touching)
                mouse = current.position;
        }

        internal static void Reset()
        {
            touching = hasPending = right = rightBefore = rightPending = false;
            mouse = Vector3.zero;
        }

        public static int touchCount { get { return touching ? 1 : 0; } }
        public static Touch GetTouch(int index) { return current; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButtonDown(int button) { return button == 1 ? right && !rightBefore : button == 0 && touching && current.phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && touching && (current.phase == TouchPhase.Ended || current.phase == TouchPhase.Canceled); }
        public static bool GetMouseButton(int button) { return button == 1 ? right : button == 0 && touching && current.phase != TouchPhase.Ended && current.phase != TouchPhase.Canceled; }
    }
}
