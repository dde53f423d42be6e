extern alias server;
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using FairyGUI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as a new run of the host would: the engine reset, the game's statics back to
/// their first values, a new data folder and the host's scenes registered. One server stand-in on the game's port
/// serves every test, with DOLLMACHINE_SERVER pointing the game at this machine.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly server::GameServer Server = StartServer();
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "dollmachine-" + Guid.NewGuid().ToString("N"));

    // Explicit, so the server starts (and DOLLMACHINE_SERVER is set) before the first test, not at a first use of Server.
    static GameTest()
    {
    }

    static server::GameServer StartServer()
    {
        Environment.SetEnvironmentVariable("DOLLMACHINE_SERVER", "127.0.0.1");
        server::GameServer gameServer = new server::GameServer();
        // Another run holding the game's port (a test run or a server started by hand) is waited for.
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                gameServer.Start(NetworkInfo.PORT);
                return gameServer;
            }
            catch (System.Net.Sockets.SocketException) when (attempt < 600)
            {
                System.Threading.Thread.Sleep(1000);
            }
        }
    }

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("DOLLMACHINE_DATA", DataFolder);
        Restart();
    }

    /// <summary>
    /// A new start of the program that keeps the data folder (and the server keeps its players).
    /// </summary>
    protected void Restart()
    {
        NetworkManager.Instance.Disconnect();
        EngineHost.Reset();
        foreach (Type type in typeof(PersistentMode).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters)
                continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
            if (type.TypeInitializer != null)
                RunTypeInitializer(type);
        }
        Scenes.Register();
    }

    // Runs a type's static initializer again: reflection's TypeInitializer.Invoke does not, once it has run.
    static void RunTypeInitializer(Type type)
    {
        DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
        ILGenerator il = rerun.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        rerun.Invoke(null, null);
    }

    protected static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
            EngineHost.Step();
    }

    /// <summary>
    /// Steps frames until the condition holds; a frame gives the server a millisecond to answer.
    /// </summary>
    protected static void RunUntil(Func<bool> condition, float seconds = 10f)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition())
                return;
            EngineHost.Step();
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(condition(), "still waiting after " + seconds + " s of frames");
    }

    protected static void Tap(string path)
    {
        Assert.Null(HostInput.Tap(path));
        Step(2);
    }

    // A touch on the screen (pixels, origin bottom-left) that begins and ends over two frames, as the host's `touch`.
    protected static void Touch(float x, float y)
    {
        Input.SetTouch(new Vector2(x, y), TouchPhase.Began);
        Step();
        Input.SetTouch(new Vector2(x, y), TouchPhase.Ended);
        Step();
    }

    // The screen point of a world point through the main camera (pixels, origin bottom-left).
    protected static Vector2 ScreenPoint(Vector3 world)
    {
        Camera cam = Camera.main;
        Vector3 p = Quaternion.Inverse(cam.transform.rotation) * (world - cam.transform.position);
        float h = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
        return new Vector2((p.x / (h * Screen.width / Screen.height) + 1f) * 0.5f * Screen.width, (p.y / h + 1f) * 0.5f * Screen.height);
    }

    public void Dispose()
    {
        NetworkManager.Instance.Disconnect();
        EngineHost.Reset();
        if (Directory.Exists(DataFolder))
            Directory.Delete(DataFolder, true);
    }
}
