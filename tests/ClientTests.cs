/*
 * Calls the game's client, save and config classes directly in the test process, on a temporary
 * data folder, with the server started or stopped per test. Covers the key=value store, the cloud
 * save strings, offline answers, SMS code checks and number binding.
 */
using System.Security.Cryptography;
using System.Text;
using Xunit;
using C = Client.Client;

/// <summary>The rules under the account jobs, through the game's own classes in this process.</summary>
public class ClientTests
{
    /// <summary>
    /// One folder serves the whole class, since the static constructor points the game at it once.
    /// </summary>
    static readonly string data = Directory.CreateTempSubdirectory("game").FullName;

    static ClientTests()
    {
        // The variable is set before Initial and WriteCnBack. CloudSaveStringsAndReset reads
        // SLControl's files from this folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        C.Initial();
        SLControl.WriteCnBack();
    }

    [Fact]
    public void UserFileStore()
    {
        string path = Path.Combine(data, "store.ini");
        File.WriteAllText(path, "a=b=c\nnoequals\nx=1\n");
        var store = new PraseConfig(path);
        // "a=b=c" reads as "b", the "noequals" line is ignored, and a missing key gives "".
        Assert.Equal("b", store.GetValue("a"));
        Assert.Equal("", store.GetValue("missing"));
        store.SetValue("x", "2");
        Assert.Equal("2", new PraseConfig(path).GetValue("x"));
        // After the file is overwritten outside the store, the same instance reads the new x but
        // still returns the old value for a, which the file no longer holds.
        File.WriteAllText(path, "x=3\n");
        Assert.Equal("3", store.GetValue("x"));
        Assert.Equal("b", store.GetValue("a"));
        Assert.Equal(new[] { "3", "" }, store.GetValues(new[] { "x", "y" }));
        new PraseConfig(path).SetValue("y", "1");
        Assert.Equal(new[] { "3", "1" }, new PraseConfig(path).GetValues(new[] { "x", "y" }));
    }

    [Fact]
    public void CloudSaveStringsAndReset()
    {
        // With no save files present, GetAllFileString still returns five strings, the last built
        // from userid and username.
        foreach (var f in Directory.GetFiles(data, "save*.sav")) File.Delete(f);
        SLControl.userid = "u";
        SLControl.username = "n";
        var all = SLControl.GetAllFileString();
        Assert.Equal(5, all.Length);
        Assert.Equal("u;n;0;\n", all[4]);
        // Index 0 goes to start.txt and index 3 goes to save3.sav.
        SLControl.CloudFileRead(new[] { "2;1;0.7;0;", "s1", "s2", "s3", "s4" });
        Assert.Equal("2;1;0.7;0;", File.ReadAllText(Path.Combine(data, "start.txt")));
        Assert.Equal("s3", File.ReadAllText(Path.Combine(data, "save3.sav")));
        // Reset starts start.txt with "0;" and rebuilds save3.sav from the user id and name.
        SLControl.ResetAllFile();
        Assert.StartsWith("0;", File.ReadAllText(Path.Combine(data, "start.txt")));
        Assert.StartsWith("u;n;0\n", File.ReadAllText(Path.Combine(data, "save3.sav")));
    }

    [Fact]
    public void OfflineCallsReturnAtOnce()
    {
        // With no server and offline mode on, each call returns -1 or null, and testping gives 1.
        Server.Stop();
        C.offlineMod = true;
        Assert.Equal(-1, C.register("13900000100"));
        Assert.Equal(-1, C.login());
        Assert.Equal(-1, C.bind("13900000100"));
        Assert.Equal(-1, C.quit());
        Assert.Null(C.getRankList());
        Assert.Null(C.SendMessageCode("13900000100"));
        Assert.Equal(-1, C.IdentifyMsgCode(new Dictionary<string, object>()));
        Assert.Null(C.GetLatestVersion());
        Assert.Equal(1, C.testping());
    }

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 text, the form expected in the md5 field of a code check.
    /// </summary>
    static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

    [Fact]
    public void IdentifyMsgCodeAnswers()
    {
        Server.Start();
        C.offlineMod = false;
        var sent = C.SendMessageCode("13900000101");
        string code = Server.Code("13900000101");
        // Copies the send result with a replaced code and, optionally, a replaced datetime.
        Dictionary<string, object> With(string c, object datetime = null) => new(sent) { ["code"] = c, ["datetime"] = datetime ?? sent["datetime"] };
        // A code different from the one sent gives 1; "111111" is used when the sent code happens
        // to be "000000".
        Assert.Equal(1, C.IdentifyMsgCode(With("000000" == code ? "111111" : "000000")));
        Assert.Equal(0, C.IdentifyMsgCode(With(code)));
        // A correct code stamped six minutes earlier, with its md5 recomputed to match, gives 2.
        // With the server stopped, the check gives -1.
        string old = DateTime.Now.AddMinutes(-6).ToString("yyyy-MM-dd HH:mm:ss");
        Assert.Equal(2, C.IdentifyMsgCode(new Dictionary<string, object> { ["pnumber"] = "13900000101", ["code"] = code, ["datetime"] = old, ["md5"] = Md5("13900000101" + code + old) }));
        Server.Stop();
        Assert.Equal(-1, C.IdentifyMsgCode(With(code)));
    }

    [Fact]
    public void BindAnswersAndRankList()
    {
        Server.Start();
        C.offlineMod = false;
        // Binding a new number gives 0, and binding again on the same account gives -1. A fresh
        // account binding the same number gives 1 and takes over the first account's uuid.
        C.register("");
        Assert.Equal(0, C.bind("13900000102"));
        Assert.Equal("13900000102", C.readPNumber());
        Assert.Equal(-1, C.bind("13900000103"));
        long first = C.readUuid();
        C.register("");
        Assert.Equal(1, C.bind("13900000102"));
        Assert.Equal(first, C.readUuid());

        // The achievement is kept in myachievements as the string "true". After syncing, the rank
        // list's list1 has an entry containing the uuid.
        AchievementsLoad.SetAchi(new Client.Achievement { childhood = true, chtime = 42 }.ToDictionary());
        Assert.Equal("true", AchievementsLoad.myachievements["childhood"]);
        C.SynSaveToServer(first.ToString());
        Assert.Contains(C.getRankList().list1, entry => entry.Contains(first.ToString()));
    }
}
