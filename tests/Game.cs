using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example (the host) as its own process on a data folder of its own, so the game's
/// static state starts fresh; commands go in, what it prints comes back.
/// </summary>
sealed class Game : IDisposable
{
    const string Sentinel = "wait 0.001";
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    public readonly string Data = Directory.CreateTempSubdirectory("btl").FullName;

    public Game(string files = null, string size = "", string gallery = null)
    {
        foreach (var f in (files ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
        {
            var kv = f.Split('=', 2);
            System.IO.File.WriteAllText(Path.Combine(Data, kv[0]), kv[1].Replace("\\n", "\n"));
        }
        var psi = new ProcessStartInfo("dotnet", $"{Path.Combine(AppContext.BaseDirectory, "example.dll")} {size}")
        { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
        psi.Environment["PERSISTENT_DATA_PATH"] = Data;
        if (gallery != null) psi.Environment["GALLERY_PICK"] = gallery;
        process = Process.Start(psi);
        process.OutputDataReceived += (_, e) => { if (e.Data != null) lines.Add(e.Data); else lines.CompleteAdding(); };
        process.BeginOutputReadLine();
    }

    /// <summary>Sends commands (one a line) and returns what the game printed for them.</summary>
    public string Do(string commands)
    {
        process.StandardInput.WriteLine(commands.Trim());
        process.StandardInput.WriteLine(Sentinel);
        var sb = new StringBuilder();
        while (lines.TryTake(out var l, TimeSpan.FromSeconds(60)) && l != "> " + Sentinel) sb.AppendLine(l);
        return sb.ToString();
    }

    /// <summary>The value shown for a field of an object (e.g. text, active, alpha).</summary>
    public string Show(string path, string field = "text")
    {
        var m = Regex.Match(Do("show " + path), field + "=(\"[^\"]*\"|\\([^)]*\\)|\\S+)");
        return m.Success ? m.Groups[1].Value.Trim('"') : null;
    }

    public string File(string name) => System.IO.File.Exists(Path.Combine(Data, name)) ? System.IO.File.ReadAllText(Path.Combine(Data, name)) : null;

    /// <summary>Ends the input and waits for the run to end.</summary>
    public string End()
    {
        process.StandardInput.Close();
        var sb = new StringBuilder();
        while (lines.TryTake(out var l, TimeSpan.FromSeconds(60))) sb.AppendLine(l);
        process.WaitForExit();
        return sb.ToString();
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill(true);
        Directory.Delete(Data, true);
    }
}

/// <summary>The server stand-in, started once for the tests that need it.</summary>
static class Server
{
    static readonly ConcurrentQueue<string> log = new ConcurrentQueue<string>();
    static readonly Lazy<Process> process = new Lazy<Process>(() =>
    {
        var started = new ManualResetEventSlim();
        var p = Process.Start(new ProcessStartInfo("dotnet", $"{Path.Combine(AppContext.BaseDirectory, "Server.dll")} --version 1.1")
        { RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 });
        p.OutputDataReceived += (_, e) => { if (e.Data == null) return; log.Enqueue(e.Data); if (e.Data.StartsWith("server listening")) started.Set(); };
        p.BeginOutputReadLine();
        started.Wait(TimeSpan.FromSeconds(30));
        AppDomain.CurrentDomain.ProcessExit += (_, _) => p.Kill();
        return p;
    });

    public static void Start() => _ = process.Value;
    public static string Log => string.Join("\n", log);
    /// <summary>The last code "sent by SMS" to a number.</summary>
    public static string Code(string pnumber) => Regex.Matches(Log, $"SMS to {pnumber}: code (\\d+)").Last().Groups[1].Value;
}
