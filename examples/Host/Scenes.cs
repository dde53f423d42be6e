// The scenes of the build, by build index (scene 0 is the launch scene): each builder creates its scene's objects.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene(0, "Launch", BuildLaunch);
        EngineHost.RegisterScene(1, "Catch", BuildCatch);
        EngineHost.RegisterScene(5, "Home", BuildHome);
        TestScenes.Register();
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

    // The catch scene: the normal camera carrying the scene's light, the AR camera rig with its session, plane and
    // plane scan objects (handed out by CameraController), and GameManager, which starts the game.
    static void BuildCatch()
    {
        GameObject normal = new GameObject("Main Camera") { tag = "MainCamera" };
        normal.AddComponent<Camera>();
        normal.AddComponent<AkAudioListener>();
        Transform light = Light("HatchHouseLight", true);
        light.SetParent(normal.transform);
        GameObject arParent = new GameObject("AR Camera Parent");
        GameObject arCamera = new GameObject("AR Camera") { tag = "MainCamera" };
        arCamera.AddComponent<Camera>();
        arCamera.transform.SetParent(arParent.transform);
        CameraController cameras = new GameObject("CameraController").AddComponent<CameraController>();
        cameras.normalCamera = normal.transform;
        cameras.arCameraParent = arParent.transform;
        cameras.arCameraManager = new GameObject("ARCameraManager").AddComponent<CustomARCameraManager>();
        cameras.arGeneratePlane = new GameObject("GeneratePlanes").AddComponent<CustomARGeneratePlane>();
        cameras.arGeneratePlane.gameObject.AddComponent<ScanPlaneManager>();
        arParent.SetActive(false);
        cameras.arCameraManager.gameObject.SetActive(false);
        cameras.arGeneratePlane.gameObject.SetActive(false);
        new GameObject("GameManager").AddComponent<GameManager>().lightTrans = light;
    }

    // The homeland scene (loaded beside the catch scene): its light, off until the player enters the homeland.
    static void BuildHome()
    {
        Light("HomeLight", false);
    }

    // A light object whose first child is the light that the scenes switch on and off.
    static Transform Light(string name, bool on)
    {
        GameObject light = new GameObject(name);
        GameObject lamp = new GameObject("Directional Light");
        lamp.transform.SetParent(light.transform);
        lamp.SetActive(on);
        return light.transform;
    }
}
