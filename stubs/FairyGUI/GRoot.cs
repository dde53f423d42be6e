// Working replacement for FairyGUI's GRoot: the top of the UI tree on the stage, scaled to the screen.
using UnityEngine;

namespace FairyGUI
{
    public class GRoot : GComponent
    {
        private static GRoot instance;
        private Stage stage;

        public static GRoot inst
        {
            get
            {
                Stage s = Stage.inst;
                if (instance == null || instance.stage != s)
                {
                    instance = new GRoot();
                    instance.name = "GRoot";
                    instance.stage = s;
                    s.AddChild(instance.displayObject);
                    instance.ApplyScale();
                }
                return instance;
            }
        }

        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            // MatchWidthOrHeight: the side that needs the smaller scale decides.
            UIContentScaler.scaleFactor = Mathf.Min(Screen.width / (float)designResolutionX, Screen.height / (float)designResolutionY);
            ApplyScale();
        }

        private void ApplyScale()
        {
            float f = UIContentScaler.scaleFactor;
            SetScale(f, f);
            SetSize(Screen.width / f, Screen.height / f);
        }
    }
}
