// The scenes of the build, by build index (scene 0 is the launch scene): each builder creates its scene's objects.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene(0, "Launch", BuildLaunch);
    }

    // The launch scene: its camera, and the object kept across scenes that starts the game.
    static void BuildLaunch()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject persistent = new GameObject("PersistentMode");
        persistent.AddComponent<SoundManager>();
        persistent.AddComponent<NetworkStatusManager>();
        persistent.AddComponent<HeartBeatSender>();
        persistent.AddComponent<PersistentMode>();
    }
}
