// The host's UI commands, on the FairyGUI replacement's input entry (FairyGUI.HostInput):
//   tap PATH      touch begin, end and click on the object at PATH (names from GRoot down, e.g. 登录/n1; a list
//                 item by its index, e.g. 孵化仓/n37/1/n5)
//   press PATH    touch begin on it (held until release)
//   release PATH  touch end on it (and a click when it is the pressed object)
//   ui            prints the shown UI tree: names, types, texts, controller pages, list items
//   where PATH    prints the object's rectangle on the screen and its centre (e.g. where the guide's finger is)
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;

public static class UiCommands
{
    public static void Register(Dictionary<string, Func<string[], IEnumerable>> commands)
    {
        commands["tap"] = args => Report(HostInput.Tap(args[0]));
        commands["press"] = args => Report(HostInput.Press(args[0]));
        commands["release"] = args => Report(HostInput.Release(args[0]));
        commands["ui"] = args => Report(HostInput.Dump());
        commands["where"] = args => Report(HostInput.Where(args[0]));
    }

    static IEnumerable Report(string text)
    {
        if (text != null)
            Console.Write(text.EndsWith("\n") ? text : text + "\n");
        return null;
    }
}
