// The host's commands for the test scenes (the editor's part and the right mouse button):
//   call NAME METHOD  runs a public method without arguments, as an editor button would: on the component of the
//                     object NAME that has it, else a static method of the class NAME; prints what it returns
//   gizmos            prints what the scripts' OnDrawGizmos draw (the scene view)
//   right SECONDS     holds the right mouse button that long
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneCommands
{
    public static void Register(Dictionary<string, Func<string[], IEnumerable>> commands)
    {
        commands["call"] = Call;
        commands["gizmos"] = args => { EngineHost.DrawGizmos().ForEach(Console.WriteLine); return null; };
        commands["right"] = Right;
    }

    static IEnumerable Call(string[] args)
    {
        Type type = typeof(MachineUtility).Assembly.GetType(args[0]);
        MethodInfo method = type != null ? type.GetMethod(args[1], BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null) : null;
        object target = null;
        if (method == null)
        {
            target = Program.Named(args[0]).GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(args[1], Type.EmptyTypes) != null);
            if (target == null)
                throw new ArgumentException(args[0] + " has no method " + args[1]);
            method = target.GetType().GetMethod(args[1], Type.EmptyTypes);
        }
        object result;
        try
        {
            result = method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
        Texture texture = result as Texture;
        Console.WriteLine(method.ReturnType == typeof(void) ? args[1] + " done"
            : texture != null ? texture.GetType().Name + " " + texture.width + "x" + texture.height : Convert.ToString(result));
        return null;
    }

    static IEnumerable Right(string[] args)
    {
        Input.SetRightButton(true);
        foreach (object frame in Program.Commands["wait"](args))
            yield return frame;
        Input.SetRightButton(false);
        yield return null;
    }
}
