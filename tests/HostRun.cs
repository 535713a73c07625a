using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start program as a player would, each run in a load context of its own so that the
/// game's static state starts anew, as in a new process. Steps are command lines, or calls a test
/// makes into that run's game between two commands.
/// </summary>
public static class HostRun
{
    public static string NewSaves()
    {
        var dir = Path.Combine(Path.GetTempPath(), "host-saves-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // A player who has played the tutorial through (TutorialTests.PlayThrough, its output kept for TutorialTests), made once.
    static readonly Lazy<(string Saves, string Output)> veteran = new(() => { var saves = NewSaves(); return (saves, Run(saves, TutorialTests.PlayThrough)); });
    public static string VeteranPlay => veteran.Value.Output;

    /// <summary>A fresh copy of the saves of a player who has finished the tutorial (every feature unlocked).</summary>
    public static string Veteran()
    {
        var saves = NewSaves();
        foreach (var file in Directory.GetFiles(veteran.Value.Saves)) File.Copy(file, Path.Combine(saves, Path.GetFileName(file)));
        return saves;
    }

    public static string Run(string saves, params object[] steps) => Run(new[] { "--saves", saves }, steps);

    /// <summary>Runs with the start program's options (e.g. --saves DIR --later S).</summary>
    public static string Run(string[] options, params object[] steps)
    {
        // The game's data lies under the project root, which the start program looks for from here.
        Directory.SetCurrentDirectory(ProjectRoot());
        var context = new RunContext();
        var host = context.LoadFromAssemblyName(new AssemblyName("Host"));
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            host.GetType("Program").GetMethod("Run").Invoke(null, new object[]
            {
                new Script(steps, name => context.LoadFromAssemblyName(new AssemblyName("Game")).GetType(name)),
                output,
                options
            });
        }
        finally
        {
            Console.SetOut(console);
            context.Unload();
        }
        return output.ToString();
    }

    static string ProjectRoot([CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));

    /// <summary>
    /// A test's own change of the run's money through the game's EconomyController: "Change" for the city's wallet,
    /// "ChangeGlobal" for the global wallets' pocket; currency is the Currency's number (0 Soft, 1 Hard).
    /// </summary>
    public static Action<Func<string, Type>> Economy(string method, long amount, int currency = 0) => t =>
    {
        var economy = t("EconomyController");
        economy.GetMethod(method).Invoke(economy.BaseType.GetProperty("Instance").GetValue(null), new object[] { amount, Enum.ToObject(t("Currency"), currency), true });
    };

    /// <summary>The Android activity's paid answer to the Automate button, as it calls back into the game.</summary>
    public static readonly Action<Func<string, Type>> AutomationFinish = t =>
    {
        var c = t("AutomationScreenController");
        c.GetMethod("AutomationFinish").Invoke(c.GetField("Instance").GetValue(null), new object[] { "" });
    };

    /// <summary>Calls a static member of the run's game by type and name.</summary>
    public static object Call(this Func<string, Type> types, string type, string method, params object[] args) =>
        types(type).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

    sealed class RunContext : AssemblyLoadContext
    {
        static readonly string dir = Path.GetDirectoryName(typeof(HostRun).Assembly.Location);

        public RunContext() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(dir, name.Name + ".dll");
            return name.Name is "Host" or "Game" or "Stubs" or "Newtonsoft.Json" ? LoadFromAssemblyPath(path) : null;
        }
    }

    sealed class Script : TextReader
    {
        readonly Queue<object> steps;
        readonly Func<string, Type> types;

        public Script(object[] steps, Func<string, Type> types)
        {
            this.steps = new Queue<object>(steps);
            this.types = types;
        }

        public override string ReadLine()
        {
            while (steps.Count > 0)
            {
                var step = steps.Dequeue();
                if (step is string line)
                    return line;
                ((Action<Func<string, Type>>)step)(types);
            }
            return null;
        }
    }
}
