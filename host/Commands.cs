// The typed commands of the start program: each takes a command line's words and writes its answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Commands
{
    static readonly Dictionary<string, Action<string[], TextWriter>> all = new()
    {
        ["wait"] = (a, o) => Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture)),
        ["show"] = (a, o) => Show(o),
        ["click"] = (a, o) => Click(a[1], o),
        ["key"] = (a, o) => { Input.PressKey(a[1]); Engine.Frame(); },
        ["pause"] = (a, o) => Pause(float.Parse(a[1], CultureInfo.InvariantCulture)),
    };

    // A UI pointer click on the named active object, as the event system sends it after its raycast.
    static void Click(string name, TextWriter o)
    {
        var go = GameObject.Find(name);
        if (go == null) o.WriteLine("error: no active object " + name);
        else if (UnityEngine.EventSystems.UiInput.Click(go) == null) o.WriteLine("error: nothing on " + name + " takes a click");
        Engine.Frame();
    }

    // The app goes to the background and the clock moves on while it is there.
    static void Pause(float seconds)
    {
        Engine.SendPause(true);
        Engine.SendFocus(false);
        UnbiasedTime.Offset += TimeSpan.FromSeconds(seconds);
        Engine.SendFocus(true);
        Engine.SendPause(false);
        Engine.Frame();
    }

    // Runs one line; false when the program is to end.
    public static bool Run(string line, TextWriter output)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        if (words[0] == "quit") { Engine.Quit(); return false; }
        if (!all.TryGetValue(words[0], out var command)) output.WriteLine("error: unknown command " + words[0]);
        else
            try { command(words, output); }
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException) { output.WriteLine("error: " + line + ": " + e.Message); }
        return true;
    }

    // What a screen would show, one fact a line.
    static void Show(TextWriter o)
    {
        o.WriteLine("state: " + StateController.CurrentState);
        var city = World.CurrentCity;
        o.WriteLine("city: " + city?.Name);
        var ui = UiController.Instance;
        if (ui == null) return;
        o.WriteLine("windows: " + string.Join(", ", ui.WindowsQueue.Select(w => w.Name)));
        foreach (var t in ui.Canvas.GetComponentsInChildren<Text>())
            if (t.enabled && t.text != "") o.WriteLine($"text {t.name}: {t.text.Replace('\n', ' ')}");
        if (city == null) return;
        foreach (var w in city.Bank.Wallets)
            if (IngameController.Instance.GetCashGO(w.Currency).activeInHierarchy) o.WriteLine($"wallet {w.Currency}: {w.Amount}");
        foreach (var w in World.Instance.GlobalBank.Wallets) o.WriteLine($"global {w.Currency}: {w.Amount}");
        foreach (var b in BuildController.BuildingList)
            o.WriteLine($"building {b.Blocks[0].Type.ToString().Replace("Block", "")} {b.Currency}: " +
                string.Join(" ", b.Blocks.Select(k => $"({k.X},{k.Y},{k.Z})")));
    }
}
