// Working replacement for FairyGUI's UIPanel: a component on a GameObject that shows one UI component of a
// package in its own container (not under GRoot); it is on screen while its GameObject is active.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;
        public FitScreen fitScreen;
        public int sortingOrder;
        internal static readonly List<UIPanel> panels = new List<UIPanel>();
        private Container root;

        public Container container
        {
            get
            {
                if (root == null)
                {
                    root = new Container(gameObject);
                    root.panel = this;
                    panels.Add(this);
                }
                return root;
            }
        }

        public GComponent ui { get; private set; }

        public void CreateUI()
        {
            if (ui != null)
                ui.Dispose();
            ui = UIPackage.CreateObject(packageName, componentName).asCom;
            container.AddChild(ui.displayObject);
        }

        private void OnDestroy()
        {
            panels.Remove(this);
        }

        internal static bool IsActive(UIPanel panel)
        {
            if (panel == null)
                return false;
            for (Transform t = panel.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeSelf)
                    return false;
            }
            return true;
        }
    }
}
