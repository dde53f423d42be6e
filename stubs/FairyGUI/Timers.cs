// Working replacement for FairyGUI's Timers: callbacks run by the frame loop every interval seconds
// (real time), repeat times or, with repeat 0, until removed.
using System.Collections.Generic;

namespace FairyGUI
{
    public class Timers
    {
        private class Item
        {
            public float interval;
            public int repeat;
            public TimerCallback callback;
            public float elapsed;
            public bool deleted;
        }

        private static Timers instance;
        private readonly List<Item> items = new List<Item>();

        public static Timers inst
        {
            get
            {
                Stage.Hook();
                if (instance == null)
                    instance = new Timers();
                return instance;
            }
        }

        // Adding a callback that is already there restarts it with the new interval and repeat.
        public void Add(float interval, int repeat, TimerCallback callback)
        {
            Item item = items.Find(i => i.callback.Equals(callback));
            if (item == null)
            {
                item = new Item { callback = callback };
                items.Add(item);
            }
            item.interval = interval;
            item.repeat = repeat;
            item.elapsed = 0;
            item.deleted = false;
        }

        public void Remove(TimerCallback callback)
        {
            Item item = items.Find(i => i.callback.Equals(callback));
            if (item != null)
            {
                item.deleted = true;
                items.Remove(item);
            }
        }

        internal void Update(float dt)
        {
            foreach (Item item in items.ToArray())
            {
                if (item.deleted)
                    continue;
                item.elapsed += dt;
                if (item.elapsed < item.interval)
                    continue;
                item.elapsed -= item.interval;
                if (item.elapsed > item.interval)
                    item.elapsed = 0;
                if (item.repeat > 0 && --item.repeat == 0)
                {
                    item.deleted = true;
                    items.Remove(item);
                }
                item.callback(null);
            }
        }

        internal void Clear()
        {
            items.Clear();
        }
    }
}
