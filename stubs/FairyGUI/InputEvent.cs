// Working replacement for FairyGUI's InputEvent: the stage position of the current touch.
using UnityEngine;

namespace FairyGUI
{
    public class InputEvent
    {
        internal InputEvent(Vector2 position)
        {
            this.position = position;
        }

        public Vector2 position { get; private set; }

        public float x { get { return position.x; } }

        public float y { get { return position.y; } }
    }
}
