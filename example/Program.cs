// The host's part, which Unity would play: registers the game's scenes, loads scene 0, then reads
// standard input, one frame a line, with the named buttons held ("Jump Left", "Right x30" for thirty
// frames, "Mouse", "F12"); "click NAME" presses a UI button of the scene. After each frame it prints
// every text on screen that changed, as "name: text".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly Dictionary<object, string> Shown = new Dictionary<object, string>();

    public static void Main()
    {
        Scenes.Register();
        Host.Start(0);
        PrintChanges();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (words.Count == 2 && words[0] == "click")
            {
                Scenes.Click(words[1]);
                words.Clear();
            }
            int count = 1;
            var times = words.FirstOrDefault(w => w.StartsWith("x") && int.TryParse(w.Substring(1), out count));
            words.Remove(times);
            Host.Hold(words.Select(w => w == "Mouse" ? "Mouse0" : w).ToArray());
            for (int i = 0; i < count; i++)
            {
                Host.Frame();
                PrintChanges();
            }
        }
    }

    static void PrintChanges()
    {
        foreach (var g in Host.SceneObjects.Where(g => g.activeInHierarchy))
        {
            foreach (var t in g.GetComponents<Text>()) Print(t, g.name, t.enabled ? t.text : "");
            foreach (var t in g.GetComponents<TextMesh>()) Print(t, g.name, t.text);
        }
    }

    static void Print(object key, string name, string text)
    {
        if (Shown.TryGetValue(key, out var old) && old == text) return;
        Shown[key] = text;
        if (text != "" || old != null) Console.WriteLine(name + ": " + text);
    }
}
