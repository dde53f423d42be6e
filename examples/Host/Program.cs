// The host: plays the Unity player's part. It registers the scenes (Scenes.cs), loads scene 0, steps frames at
// real-time pace (60 per second) and runs the commands typed on standard input between frames; end of input = quit.
// A command is a function of its arguments that returns the frames it spans: each item it yields is one frame
// stepped before it goes on (null for a command done at once). Other files add theirs to Commands with one line
// in Main.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static readonly Dictionary<string, Func<string[], IEnumerable>> Commands = new Dictionary<string, Func<string[], IEnumerable>>
    {
        { "wait", Wait },
        { "quit", args => { quit = true; return null; } },
        { "objects", Objects },
        { "put", Put },
        { "scene", args => { SceneManager.LoadScene(int.Parse(args[0])); return null; } },
        { "touch", Touch },
        { "drag", Drag },
    };

    static bool quit;

    public static void Main()
    {
        Scenes.Register();
        UiCommands.Register(Commands);
        SceneCommands.Register(Commands);
        BlockingCollection<string> input = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                input.Add(line);
            input.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();
        try
        {
            SceneManager.LoadScene(0);
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
        }
        Stopwatch clock = Stopwatch.StartNew();
        long frame = 0;
        IEnumerator running = null;
        while (!quit)
        {
            string line;
            while (running == null && !quit && input.TryTake(out line))
                running = Run(line);
            if (running != null && !running.MoveNext())
                running = null;
            if (quit)
                break;
            EngineHost.Step();
            frame++;
            long ahead = (long)(frame * 1000 / 60.0) - clock.ElapsedMilliseconds;
            if (ahead > 0)
                Thread.Sleep((int)ahead);
        }
    }

    // Runs a command line; returns its remaining frames, or null when it is done.
    static IEnumerator Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        Func<string[], IEnumerable> command;
        if (words.Length == 0)
            return null;
        if (!Commands.TryGetValue(words[0], out command))
        {
            Console.WriteLine("unknown command: " + words[0] + " (commands: " + string.Join(", ", Commands.Keys) + ")");
            return null;
        }
        try
        {
            IEnumerable frames = command(words.Skip(1).ToArray());
            return frames == null ? null : frames.GetEnumerator();
        }
        catch (Exception e)
        {
            Console.WriteLine("command failed: " + line + ": " + e.Message);
            return null;
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static IEnumerable Wait(string[] args)
    {
        for (int i = Mathf.RoundToInt(Number(args[0]) * 60f); i > 0; i--)
            yield return null;
    }

    // touch X Y: a touch at screen point (X, Y) (pixels, origin bottom-left) begins and ends over two frames.
    static IEnumerable Touch(string[] args)
    {
        Vector2 p = new Vector2(Number(args[0]), Number(args[1]));
        Input.SetTouch(p, TouchPhase.Began);
        yield return null;
        Input.SetTouch(p, TouchPhase.Ended);
        yield return null;
    }

    // drag X1 Y1 X2 Y2: a touch begins at the first point, moves over 10 frames and ends at the second.
    static IEnumerable Drag(string[] args)
    {
        Vector2 a = new Vector2(Number(args[0]), Number(args[1])), b = new Vector2(Number(args[2]), Number(args[3]));
        Input.SetTouch(a, TouchPhase.Began);
        yield return null;
        for (int i = 1; i <= 10; i++)
        {
            Input.SetTouch(a + (b - a) * (i / 10f), TouchPhase.Moved);
            yield return null;
        }
        Input.SetTouch(b, TouchPhase.Ended);
        yield return null;
    }

    static IEnumerable Objects(string[] args)
    {
        foreach (GameObject root in EngineHost.Roots())
            Print(root.transform, root.scene.name + ": ");
        return null;
    }

    static void Print(Transform t, string indent)
    {
        IEnumerable<string> comps = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
        Console.WriteLine("{0}{1} [{2}] {3} {4}", indent, t.name, t.gameObject.activeSelf ? "on" : "off", t.position, string.Join(", ", comps));
        foreach (Transform child in t)
            Print(child, new string(' ', indent.Length - indent.TrimStart().Length + 2));
    }

    internal static Transform Named(string name)
    {
        Func<Transform, Transform> find = null;
        find = t => t.name == name ? t : t.Cast<Transform>().Select(find).FirstOrDefault(x => x != null);
        Transform found = EngineHost.Roots().Select(r => find(r.transform)).FirstOrDefault(x => x != null);
        if (found == null)
            throw new ArgumentException("no object named " + name);
        return found;
    }

    // put OBJECT TARGET: moves the object to the target's position (it stands in for the physics that carries it).
    static IEnumerable Put(string[] args)
    {
        Named(args[0]).position = Named(args[1]).position;
        return null;
    }
}
