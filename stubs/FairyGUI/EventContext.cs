// Working replacement for FairyGUI's EventContext: what a callback learns about the event.
namespace FairyGUI
{
    public class EventContext
    {
        public object data;

        internal EventContext(EventDispatcher sender, object data, InputEvent inputEvent)
        {
            this.sender = sender;
            this.data = data;
            this.inputEvent = inputEvent;
        }

        public EventDispatcher sender { get; private set; }

        public InputEvent inputEvent { get; private set; }
    }
}
