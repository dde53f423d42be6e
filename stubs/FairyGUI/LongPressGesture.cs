// Working replacement for FairyGUI's LongPressGesture: once a touch on the host has lasted trigger
// seconds, onBegin and onAction fire (then onAction every interval unless once); the touch end stops it.
namespace FairyGUI
{
    public class LongPressGesture : EventDispatcher
    {
        public bool once;
        public float trigger = 1.5f;
        private const float interval = 1f;
        private bool started;

        public LongPressGesture(GObject host)
        {
            onBegin = new EventListener(this);
            onAction = new EventListener(this);
            host.onTouchBegin.Add(TouchBegin);
            host.onTouchEnd.Add(TouchEnd);
        }

        public EventListener onBegin { get; private set; }

        public EventListener onAction { get; private set; }

        private void TouchBegin()
        {
            started = false;
            Timers.inst.Add(trigger, 1, Fire);
        }

        private void Fire(object param)
        {
            if (!started)
            {
                started = true;
                onBegin.Call();
                if (!once)
                    Timers.inst.Add(interval, 0, Fire);
            }
            onAction.Call();
        }

        private void TouchEnd()
        {
            Timers.inst.Remove(Fire);
            started = false;
        }
    }
}
