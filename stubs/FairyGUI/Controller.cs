// Working replacement for FairyGUI's Controller: the selected page of a component; onChanged fires when
// selectedIndex changes it (SetSelectedIndex changes it silently).
using System;

namespace FairyGUI
{
    /// <summary>
    /// Holds just an index and page count, without FairyGUI's page names or previousIndex; changes
    /// re-sync owner children.
    /// </summary>
    public class Controller : EventDispatcher
    {
        internal string name;
        internal int pageCount;
        internal GComponent owner;
        private int index;

        internal Controller(GComponent owner, string name, int pageCount)
        {
            this.owner = owner;
            this.name = name;
            this.pageCount = pageCount;
            onChanged = new EventListener(this);
        }

        public EventListener onChanged { get; private set; }

        public int selectedIndex
        {
            get { return index; }
            set
            {
                if (index == value)
                    return;
                SetSelectedIndex(value);
                onChanged.Call();
            }
        }

        public void SetSelectedIndex(int value)
        {
            if (value < 0 || value >= pageCount)
                throw new IndexOutOfRangeException("Controller " + name + " has no page " + value);
            index = value;
            owner.SyncChildren();
        }
    }
}
