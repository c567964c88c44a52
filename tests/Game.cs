using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example (the host) as its own process on a data folder of its own, so the game's
/// static state starts fresh; commands go in, what it prints comes back.
/// </summary>
public sealed class Game : IDisposable
{
    const string Sentinel = "wait 0.001";
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    public readonly string Data;
    bool keep;

    public const string Chapter1 = "wait 0.2\nclick LoadingPanel/Chapter1 OnClickStartChangeScene2Cpt1\nwait 2.5";
    public const string Chapter2 = "wait 0.2\nclick LoadingPanel/Chapter2 OnClickStartChangeScene\nwait 2.5";

    /// <summary>A game with the server stand-in running, past the start-up probe.</summary>
    public static Game Online(string files = null, string data = null) => new Game(files, data: data, online: true);

    /// <summary>files: "name=content|..." written into the data folder first; data: an existing data folder.</summary>
    public Game(string files = null, string size = "", string gallery = null, string data = null, bool online = false)
    {
        if (online) Server.Start(); else Server.Stop();
        Data = data ?? Directory.CreateTempSubdirectory("game").FullName;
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
        if (online) Do("wait 1");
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
        var m = Regex.Match(Do("show " + path), field + "=(\"[^\"]*\"|\\w*\\([^)]*\\)|\\S+)");
        return m.Success ? m.Groups[1].Value.Trim('"') : null;
    }

    readonly int serverFrom = Server.Count;

    /// <summary>Asserts that the server printed a match since this game started (waiting for it up to 10 s); returns it.</summary>
    public Match Saw(string pattern)
    {
        var match = Regex.Match(Server.Await(pattern, serverFrom), pattern);
        Xunit.Assert.True(match.Success, pattern);
        return match;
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

    /// <summary>Ends this run and starts the game again on the same data folder.</summary>
    public Game Restart(bool online = false)
    {
        keep = true;
        End();
        var game = new Game(data: Data, online: online);
        game.Do("wait 0.6");
        return game;
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill(true);
        if (!keep) Directory.Delete(Data, true);
    }
}

/// <summary>The server stand-in, started once for the tests that need it.</summary>
static class Server
{
    static readonly ConcurrentQueue<string> log = new ConcurrentQueue<string>();
    static Process process;

    public static void Start()
    {
        if (process != null) return;
        var started = new ManualResetEventSlim();
        var p = Process.Start(new ProcessStartInfo("dotnet", $"{Path.Combine(AppContext.BaseDirectory, "Server.dll")} --version 1.1")
        { RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 });
        p.OutputDataReceived += (_, e) => { if (e.Data == null) return; log.Enqueue(e.Data); if (e.Data.StartsWith("server listening")) started.Set(); };
        p.BeginOutputReadLine();
        started.Wait(TimeSpan.FromSeconds(30));
        AppDomain.CurrentDomain.ProcessExit += (_, _) => Stop();
        process = p;
    }

    /// <summary>Stops it, for the tests that run without a server.</summary>
    public static void Stop()
    {
        process?.Kill();
        process?.WaitForExit();
        process = null;
    }
    public static int Count => log.Count;

    /// <summary>The server's output since line <paramref name="from"/>, once it matches (or 10 s have passed).</summary>
    public static string Await(string pattern, int from = 0)
    {
        var clock = Stopwatch.StartNew();
        string text;
        while (!Regex.IsMatch(text = string.Join("\n", log.Skip(from)), pattern) && clock.Elapsed.TotalSeconds < 10) Thread.Sleep(50);
        return text;
    }

    /// <summary>The last code "sent by SMS" to a number.</summary>
    public static string Code(string pnumber) => Regex.Matches(Await($"SMS to {pnumber}: code"), $"SMS to {pnumber}: code (\\d+)").Last().Groups[1].Value;
}
