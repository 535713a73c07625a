// The typed commands of the start program: each takes a command line's words and writes its answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Commands
{
    static readonly Dictionary<string, Action<string[], TextWriter>> all = new()
    {
        ["wait"] = (a, o) => Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture)),
        ["show"] = (a, o) => Show(o),
        ["click"] = (a, o) => Click(a[1] + string.Concat(a[2..].Select(w => " " + w)), o),
        ["key"] = (a, o) => { Input.PressKey(a[1]); Engine.Frame(); },
        ["pause"] = (a, o) => Pause(float.Parse(a[1], CultureInfo.InvariantCulture)),
        ["tap"] = (a, o) => Pointer(o, 0, a[1] + "," + a[2]),
        ["hold"] = (a, o) => Pointer(o, F(a[3]), a[1] + "," + a[2]),
        ["drag"] = (a, o) => { bool held = float.TryParse(a[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s); Pointer(o, s, a[1..(held ? ^1 : ^0)]); },
        ["menu"] = (a, o) => Menu(a, o),
        ["slide"] = (a, o) => Slide(a[1], F(a[2]), o),
        ["pinch"] = (a, o) => Pinch(F(a[1]), F(a[2])),
    };

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Where a pointer goes, on the screen through the camera: a grid cell "X,Z", at its centre on the ground (y 0.5, where
    // blocks of Y 1 stand) or, when blocks stand there, pressed on the near face of the top block (lifted, it drops back on
    // that cell) and moved onto at the top face (a drop on a block stacks); or an active UI object by name (the canvas sits
    // at the screen centre, scale 1: its world x/y is its pixel).
    static Vector3? At(string place, TextWriter o, out GameObject ui, bool onto = false)
    {
        ui = null;
        var xz = place.Split(',');
        if (xz.Length == 2)
        {
            int x = int.Parse(xz[0]), z = int.Parse(xz[1]);
            int top = BuildController.BuildingList.SelectMany(b => b.Blocks).Where(k => k.X == x && k.Z == z).Select(k => k.Y).DefaultIfEmpty(0).Max();
            var cam = Camera.main.transform.forward;
            var p = top == 0 ? new Vector3(x, 0.5f, z) : onto ? new Vector3(x, top + 0.5f, z) : new Vector3(x, top, z) - new Vector3(cam.x, 0, cam.z).normalized * 0.5f;
            return Camera.main.WorldToScreenPoint(p);
        }
        if ((ui = GameObject.Find(place)) != null) return ui.transform.position;
        o.WriteLine("error: no cell or active object " + place);
        return null;
    }

    // Press at the first place and keep it held S seconds, move through the others over some frames each, release;
    // a press that begins on a UI object also goes to it as UI pointer down/up, where the event system's raycast hits it.
    static void Pointer(TextWriter o, float seconds, params string[] places)
    {
        var hits = places.Select((p, i) => (at: At(p, o, out var g, i > 0), ui: g)).ToArray();
        if (hits.Length < 1 || hits.Any(h => h.at == null)) return;
        var at = hits.Select(h => h.at).ToArray();
        GameObject pressed = hits[0].ui, ui = hits[^1].ui;
        Input.mousePosition = at[0].Value;
        if (pressed != null && UnityEngine.EventSystems.UiInput.PointerDown(pressed) == null) o.WriteLine("error: nothing on " + places[0] + " takes a press");
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Engine.Run(seconds);
        for (int p = 1; p < at.Length; p++)
            for (int i = 1; i <= 10; i++) { Input.mousePosition = Vector3.Lerp(at[p - 1].Value, at[p].Value, i / 10f); Engine.Frame(); }
        if (pressed != null) UnityEngine.EventSystems.UiInput.PointerUp(ui);
        Input.SetMouseButton(0, false);
        Engine.Frame();
    }

    // Two fingers around the screen's centre, 400 pixels apart, spread to SCALE times that (below 1 closes them) and turned
    // DEGREES counter-clockwise, over 10 frames; then lifted.
    static void Pinch(float scale, float degrees)
    {
        var c = new Vector2(Screen.width / 2, Screen.height / 2);
        for (int i = 0; i <= 10; i++)
        {
            float t = degrees * i / 10 * Mathf.Deg2Rad;
            var d = new Vector2(MathF.Cos(t), MathF.Sin(t)) * 200 * (1 + (scale - 1) * i / 10);
            Input.SetTouches(c - d, c + d);
            Engine.Frame();
        }
        Input.SetTouches();
        Engine.Frame();
    }

    // The editor tools' calls that a developer makes by hand, with no menu attribute (on the tool objects Tools.Build makes).
    static readonly string[] tools = { nameof(AreaRegionSaver) + "." + nameof(AreaRegionSaver.StartCheck), nameof(DebugRelationIDAssigner) + "." + nameof(DebugRelationIDAssigner.Initialize) };

    // An inspector call, in the editor only: on the active object NAME, words FIELD=VALUE set its fields first (as typed in the
    // inspector), then METHOD (its name, or its ContextMenu/EditorButton label without spaces) runs on each component that has it,
    // with the other words as its arguments (a Vector3 as x,y,z). Only what the inspector offers runs: a ContextMenu or EditorButton
    // method, or an editor tool's call. Prints what it returns, or the inspector fields it changed.
    static void Menu(string[] a, TextWriter o)
    {
        var go = Application.isEditor ? GameObject.Find(a[1]) : null;
        if (go == null) { o.WriteLine(Application.isEditor ? "error: no active object " + a[1] : "error: the inspector is there only in the editor (--editor)"); return; }
        var words = a.Skip(3).Where(w => !w.Contains('=')).ToArray();
        bool Offered(MethodInfo m) => m.IsDefined(typeof(ContextMenu)) || m.IsDefined(typeof(Kilosoft.Tools.EditorButtonAttribute)) || tools.Contains(m.DeclaringType.Name + "." + m.Name);
        bool Named(MethodInfo m) => m.GetParameters().Length == words.Length && Offered(m) && (m.Name == a[2] || m.GetCustomAttributes<ContextMenu>().Select(x => x.menuItem)
            .Concat(m.GetCustomAttributes<Kilosoft.Tools.EditorButtonAttribute>().Select(x => x.Name)).Any(n => n?.Replace(" ", "") == a[2]));
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var calls = go.GetComponents<MonoBehaviour>().Select(c => (c, m: c.GetType().GetMethods(any).FirstOrDefault(Named))).Where(x => x.m != null).ToList();
        if (calls.Count == 0) o.WriteLine($"error: nothing on {a[1]} offers {a[2]} with {words.Length} arguments in the inspector");
        foreach (var (c, m) in calls)
        {
            foreach (var w in a.Skip(3).Where(w => w.Contains('=')))
            {
                var f = SceneBuilder.Field(c, w[..w.IndexOf('=')]);
                f.SetValue(c, Value(w[(w.IndexOf('=') + 1)..], f.FieldType));
            }
            var before = Fields(c);
            try
            {
                var r = m.Invoke(c, words.Zip(m.GetParameters(), (w, p) => Value(w, p.ParameterType)).ToArray());
                var changed = Fields(c).Properties().Where(p => !JToken.DeepEquals(p.Value, before[p.Name]))
                    .Select(p => p.Name + "=" + (p.Value is JArray l ? $"[{l.Count} items]" : p.Value.ToString(Newtonsoft.Json.Formatting.None)));
                o.WriteLine(m.ReturnType != typeof(void) ? r : $"{a[1]}.{m.Name} done" + (changed.Any() ? ": " + string.Join(", ", changed) : ""));
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        Engine.Frame();
    }

    static JObject Fields(Component c) { try { return JObject.Parse(JsonUtility.ToJson(c)); } catch (Exception) { return new JObject(); } }

    static object Value(string s, Type t)
    {
        try { return t == typeof(Vector3) ? new Vector3(F(s.Split(',')[0]), F(s.Split(',')[1]), F(s.Split(',')[2])) : t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture); }
        catch (Exception e) when (e is ArgumentException or InvalidCastException) { throw new FormatException(e.Message); }
    }

    // Drags the named active slider's handle to VALUE.
    static void Slide(string name, float value, TextWriter o)
    {
        var s = GameObject.Find(name)?.GetComponent<Slider>();
        if (s == null) o.WriteLine("error: no active slider " + name);
        else s.value = value;
        Engine.Frame();
    }

    // A UI pointer click on the named active object, or else on the shown text that reads NAME (e.g. an item's title), as
    // the event system sends it after its raycast.
    static void Click(string name, TextWriter o)
    {
        var go = GameObject.Find(name) ?? UiController.Instance?.Canvas.GetComponentsInChildren<Text>().FirstOrDefault(t => t.enabled && t.text == name)?.gameObject;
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
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException or MissingFieldException) { output.WriteLine("error: " + line + ": " + e.Message); }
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
        foreach (var s in ui.Canvas.GetComponentsInChildren<Slider>()) o.WriteLine($"slider {s.name}: {s.value.ToString(CultureInfo.InvariantCulture)}");
        foreach (var t in ui.Canvas.GetComponentsInChildren<Toggle>()) o.WriteLine($"toggle {t.name}: {(t.isOn ? "on" : "off")}");
        if (city == null) return;
        foreach (var w in city.Bank.Wallets)
            if (IngameController.Instance.GetCashGO(w.Currency).activeInHierarchy) o.WriteLine($"wallet {w.Currency}: {w.Amount}");
        foreach (var w in World.Instance.GlobalBank.Wallets) o.WriteLine($"global {w.Currency}: {w.Amount}");
        // An area's state, and its entrance when shown: the buy button, or the countdown's time left.
        foreach (var a in city.Areas)
            o.WriteLine($"area {a.Model.Id}: {a.Model.TimeState}" + (a.Controller && a.Controller.GetComponentInChildren<AreaView>() ?
                ", entrance " + (a.Controller.GetComponentInChildren<TextMesh>()?.text ?? "button") : ""));
        foreach (var b in BuildController.BuildingList)
            o.WriteLine($"building {b.Blocks[0].Type.ToString().Replace("Block", "")} {b.Currency}: " +
                string.Join(" ", b.Blocks.Select(k => $"({k.X},{k.Y},{k.Z})")));
        // The view: the ground point it looks at, its turn (degrees) and its field of view; the townspeople walking.
        var rig = CameraController.Instance.transform;
        o.WriteLine(FormattableString.Invariant($"camera: ({rig.position.x:0.##},{rig.position.z:0.##}) turn {MathF.Atan2(rig.forward.x, rig.forward.z) * Mathf.Rad2Deg:0.#} view {CameraController.Instance.MainCamera.fieldOfView:0.#}"));
        o.WriteLine("citizens:" + string.Concat(TrafficController.Instance.People.Select(p => FormattableString.Invariant($" ({p.transform.position.x:0.##},{p.transform.position.z:0.##})"))));
        // The sounds played since the last show.
        o.WriteLine("sounds: " + string.Join(", ", AudioSource.Played));
        AudioSource.Played.Clear();
    }
}
