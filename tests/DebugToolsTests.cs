/*
 * Drives the game's debug and editor tools through HostRun: the in-game debug panel (console,
 * cheat, remote settings) on a veteran's saves, and --editor menu commands on fresh saves. Tests
 * that write into the project's folders clean up in finally blocks: EditorData empties Assets/Data
 * around its runs, and the settings and area tests delete only the files they added. The
 * reflection helpers reach the run's own game types through the lookup each action step receives.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

public class DebugToolsTests
{
    /// <summary>
    /// The game's Settings singleton, read through its static Instance property.
    /// </summary>
    static object Settings(Func<string, Type> t) => t("Settings").GetProperty("Instance").GetValue(null);
    static void Set(object o, string field, object value) => o.GetType().GetField(field).SetValue(o, value);
    static object Get(object o, string field) => o.GetType().GetField(field).GetValue(o);

    /// <summary>
    /// Two levels up from this source file, the same root HostRun.ProjectRoot uses.
    /// </summary>
    static string Root([CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));
    /// <summary>
    /// Each call makes new empty saves, so editor runs share state only through the project's
    /// files.
    /// </summary>
    static string Editor(string[] options, params object[] steps) => HostRun.Run(new[] { "--saves", HostRun.NewSaves(), "--editor" }.Concat(options).ToArray(), steps);
    static string Editor(params object[] steps) => Editor(new string[0], steps);

    // Runs in Unity's play mode in the editor save to the project's Assets/Data/, emptied before and after.
    static T EditorData<T>(Func<T> runs)
    {
        var data = Path.Combine(Root(), "Assets", "Data");
        void Clear() { if (Directory.Exists(data)) Directory.Delete(data, true); }
        // Clearing first keeps data left by an earlier run from seeding this one; the finally
        // clears it again even if the run throws.
        Clear();
        try { return runs(); } finally { Clear(); }
    }

    [Fact]
    public void TheConsoleEchoesEachLogMessage()
    {
        // The steps end without quit, so once the show has run the script's ReadLine returns null.
        var o = HostRun.Run(HostRun.Veteran(), "click DebugButton", "click ConsoleButton", "tap -3 -3", "show");
        Assert.Contains("state: ui", o);
        Assert.Matches(@"text Console: .*OnMouseOver.*OnMouseDown", o);
        // Echoed into the console, not logged once more.
        Assert.Single(Regex.Matches(o, "^OnMouseDown$", RegexOptions.Multiline));
    }

    [Fact]
    public void TheCheatAddsABillionOfEachCurrencyToTheGlobalAndTheCityWallets()
    {
        // The city wallet goes from 1000 to 1000001000, and the global Soft reads a billion above
        // it.
        var o = HostRun.Run(HostRun.Veteran(), "click DebugButton", "click CheatButton", "show");
        Assert.Contains("wallet Soft: 1000001000", o);
        Assert.Contains("global Soft: 2000001000", o);
        Assert.Contains("global Gold: 1000000000", o);
    }

    [Fact]
    public void TheRemoteSettingsTakeEffectWhenAskedAgain()
    {
        // The JSON goes into a fresh temporary folder, so the project's own files stay untouched.
        var remote = Path.Combine(HostRun.NewSaves(), "remote.json");
        File.WriteAllText(remote, "{\"MinResourceCollectTime\": 9, \"TapRadiusThreshold\": 33, \"CanSaveProgress\": true}");
        float collect = 0;
        HostRun.Run(new[] { "--saves", HostRun.Veteran(), "--remote", remote },
            (Action<Func<string, Type>>)(t => Set(Settings(t), "MayLoadRemotes", true)), "click DebugButton", "click UpdateRemotesButton",
            (Action<Func<string, Type>>)(t => collect = (float)Get(Settings(t), "MinResourceCollectTime")));
        Assert.Equal(9, collect);
    }

    [Fact]
    public void TheDebugProviderKeysFinishADailyDouble()
    {
        // The two runs have separate saves folders but share Assets/Data, so both sit inside one
        // EditorData. The second run starts a day later than the automation that the first run
        // paid for.
        var o = EditorData(() =>
        {
            Editor("click AutomationButton", "click AutomateButton", HostRun.AutomationFinish, "wait 1", "quit");
            return Editor(new[] { "--later", "86400" }, "wait 2", "show", "click DailyDoubleButton", "key 3", "wait 1", "key 1", "wait 1", "show", "quit");
        });
        Assert.Contains("windows: DailyDouble", o);
        var soft = Regex.Matches(o, @"global Soft: (\d+)").Select(m => long.Parse(m.Groups[1].Value)).ToArray();
        // Soft rose between the two shows after the debug keys 3 and 1 were pressed.
        Assert.True(soft[1] > soft[0], o);
    }

    [Fact]
    public void CryptoToolRoundTrip()
    {
        // The lazy match takes the quoted result. A separate run must then decrypt it back to the
        // input.
        var cipher = Regex.Match(Editor("menu CryptoTool Encrypt input=round-trip"), "result=\"(.+?)\"").Groups[1].Value;
        Assert.NotEqual("", cipher);
        Assert.DoesNotContain("round-trip", cipher);
        Assert.Contains("CryptoTool.Decrypt done: result=\"round-trip\"", Editor("menu CryptoTool Decrypt input=" + cipher));
    }

    // A purchase's answer is no inspector call: menu refuses it, and no automation starts.
    [Fact]
    public void MenuRunsOnlyWhatTheInspectorOffers()
    {
        var o = EditorData(() => Editor("menu AutomationWindow AutomationFinish x", "wait 2", "show"));
        Assert.Contains("error: nothing on AutomationWindow offers AutomationFinish", o);
        Assert.DoesNotContain("text Time:", o);
    }

    [Fact]
    public void SettingsSaveToTheNextVersionFileThenLoadBack()
    {
        var dir = Path.Combine(Root(), "Assets/Resources/PermanentData/Settings/");
        var before = Directory.GetFiles(dir);
        try
        {
            var o = Editor("menu Settings SaveToFile SaveDataTime=7", "menu Settings Load");
            var added = Directory.GetFiles(dir).Except(before).Single();
            // For example, with 2 files already there the new one must end in Settigns_v_3.txt.
            Assert.EndsWith("Settigns_v_" + (before.Length + 1) + ".txt", added);
            Assert.Contains("\"SaveDataTime\":7.0", File.ReadAllText(added));
            Assert.Contains("Settings.Load done: SaveDataTime=30.0", o);
        }
        finally { foreach (var f in Directory.GetFiles(dir).Except(before)) File.Delete(f); }
    }

    [Fact]
    public void AreaRegionSaverWritesACellFileThatAreaModelReads()
    {
        var file = Path.Combine(Root(), "Assets/Resources/PermanentData/Cities/Novgorod/Area099.txt");
        int[][] cells = null;
        try
        {
            // The check starts at cell (5,0,5), and SaveData with AreaIndex 99 writes Area099.txt.
            // A new AreaModel with Id 99 and the current city then reads its cells back through
            // Positions.
            Editor("menu AreaRegionSaver StartCheck 5,0,5", "wait 1", "menu AreaRegionSaver SaveData AreaIndex=99", (Action<Func<string, Type>>)(t =>
            {
                var area = Activator.CreateInstance(t("AreaModel"));
                Set(area, "Id", 99);
                Set(area, "City", t("World").GetField("CurrentCity").GetValue(null));
                cells = ((System.Collections.IEnumerable)area.GetType().GetProperty("Positions").GetValue(area)).Cast<object>().Select(c => new[] { (int)Get(c, "x"), (int)Get(c, "y") }).ToArray();
            }));
            Assert.True(File.Exists(file));
            Assert.Contains(new[] { 5, 5 }, cells);
            Assert.Contains(new[] { 8, 9 }, cells);
            Assert.DoesNotContain(new[] { 9, 9 }, cells); // the first house stands there
        }
        finally { File.Delete(file); }
    }
}
