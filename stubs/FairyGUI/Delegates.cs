// Working replacement for FairyGUI's callback delegates (events, list items, transitions, timers).
namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);
    public delegate void ListItemRenderer(int index, GObject item);
    public delegate void PlayCompleteCallback();
    public delegate void TransitionHook();
    public delegate void TimerCallback(object param);
}
