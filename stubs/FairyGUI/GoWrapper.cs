// Working replacement for FairyGUI's GoWrapper: a display object that carries a 3-D GameObject in the UI.
using UnityEngine;

namespace FairyGUI
{
    public class GoWrapper : DisplayObject
    {
        public bool supportStencil;
        private GameObject target;

        public GoWrapper(GameObject go)
        {
            wrapTarget = go;
        }

        // The target keeps its local place, rotation and scale under the wrapper.
        public GameObject wrapTarget
        {
            get { return target; }
            set
            {
                target = value;
                if (value != null)
                    value.transform.SetParent(gameObject.transform, false);
            }
        }
    }
}
