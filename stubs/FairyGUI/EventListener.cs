// Working replacement for FairyGUI's EventListener: the ordered callbacks of one event of one dispatcher.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    /// <summary>
    /// Calls callbacks of both kinds in the order added, skipping any removed during the call;
    /// FairyGUI keeps multicast delegates, where such a callback still runs.
    /// </summary>
    public class EventListener
    {
        private readonly EventDispatcher owner;
        private readonly List<Delegate> callbacks = new List<Delegate>();

        internal EventListener(EventDispatcher owner)
        {
            this.owner = owner;
        }

        public void Add(EventCallback0 callback) { AddDelegate(callback); }

        public void Add(EventCallback1 callback) { AddDelegate(callback); }

        public void Remove(EventCallback0 callback) { callbacks.Remove(callback); }

        public void Remove(EventCallback1 callback) { callbacks.Remove(callback); }

        public void Set(EventCallback0 callback) { callbacks.Clear(); AddDelegate(callback); }

        public void Set(EventCallback1 callback) { callbacks.Clear(); AddDelegate(callback); }

        private void AddDelegate(Delegate callback)
        {
            if (callback != null && !callbacks.Contains(callback))
                callbacks.Add(callback);
        }

        // Calls every callback in the order added; one removed by an earlier callback is skipped.
        internal void Call(object data = null)
        {
            if (callbacks.Count == 0)
                return;
            EventContext context = new EventContext(owner, data, HostInput.lastInput);
            foreach (Delegate d in callbacks.ToArray())
            {
                if (!callbacks.Contains(d))
                    continue;
                EventCallback0 c0 = d as EventCallback0;
                if (c0 != null)
                    c0();
                else
                    ((EventCallback1)d)(context);
            }
        }
    }
}
