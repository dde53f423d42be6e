// Working replacement for FairyGUI's Stage: the root of the display list (screen pixels, y down) with
// its camera; every frame it runs the timers, transitions and movie clips.
using UnityEngine;

namespace FairyGUI
{
    public class Stage : Container
    {
        private static Stage instance;
        private static bool hooked;

        private Stage() : base(new GameObject("Stage"))
        {
            Object.DontDestroyOnLoad(go);
            GameObject cameraObject = new GameObject("Stage Camera");
            Object.DontDestroyOnLoad(cameraObject);
            cameraObject.transform.position = new Vector3(Screen.width / 2f, -Screen.height / 2f, 0);
            cameraObject.AddComponent<Camera>().orthographic = true;
            cameraObject.AddComponent<StageCamera>();
        }

        public static Stage inst
        {
            get
            {
                Hook();
                if (instance == null)
                    instance = new Stage();
                return instance;
            }
        }

        public static bool isTouchOnUI { get { return HostInput.touchOnUI; } }

        public override float width { get { return Screen.width; } }

        // Frames and engine resets reach the UI through the engine's hooks.
        internal static void Hook()
        {
            if (hooked)
                return;
            hooked = true;
            EngineHost.Updating += Frame;
            EngineHost.Resetting += Reset;
        }

        // One frame of UI time: timers and transitions run in real time, movie clips in game time.
        private static void Frame()
        {
            HostInput.frame++;
            Timers.inst.Update(Time.unscaledDeltaTime);
            Transition.UpdateAll(Time.unscaledDeltaTime);
            GMovieClip.UpdateAll(Time.deltaTime);
        }

        // The engine was reset (its objects are gone): the UI starts afresh.
        private static void Reset()
        {
            if (instance != null)
                Object.Destroy(instance.go);
            instance = null;
            Timers.inst.Clear();
            Transition.Clear();
            GMovieClip.Clear();
            UIPanel.panels.Clear();
            HostInput.Clear();
        }
    }
}
