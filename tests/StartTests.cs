/*
 * Runs xunit checks on the start menu and accounts by driving a Game through scripted commands.
 * Each script is a newline-separated list of commands (type, click, wait, key), and each test then
 * reads widget state with Show, local files with File, and the server log with Saw. Login and
 * Bound chain these scripts into the common phone and bind flows, and several tests reuse one
 * phone number across two games so that the second game finds the account the first one made.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 1 to 11: start menu and accounts.</summary>
public class StartTests
{
    /// <summary>
    /// Both are path prefixes with a trailing slash, so a child name can be appended directly;
    /// TrimEnd('/') turns one back into the path of the panel itself.
    /// </summary>
    const string Phone = "Canvas/LoginIdentify/", Bind = "Canvas/BindPNumber/";

    /// <summary>
    /// Fills in the number and the code in the given panel, but does not click Commit, so each
    /// caller picks the commit handler it needs; returns the output of the code step.
    /// </summary>
    static string Login(Game game, string panel, string number, string code = null)
    {
        // The number must be typed and its edit ended before the code is requested, and the code
        // comes from Server.Code unless a code is passed in.
        game.Do($"type {panel}PhoneNumber {number}\nclick {panel}PhoneNumber OnPhoneNumberEnd\nclick {panel}ButGetCode OnClickGetCode");
        return game.Do($"type {panel}IdentifyCode {code ?? Server.Code(number)}\nclick {panel}IdentifyCode OnIndentifyCodeEnd");
    }

    /// <summary>A guest (with the files given) binds the number: a new number takes the guest's saves to the server.</summary>
    static Game Bound(string number, string files = null)
    {
        // The guest panel is left through TextUnidentify before ButtonBind opens the bind panel
        // that Login then fills.
        var game = Game.Online(files);
        game.Do($"click {Phone}TextUnidentify OnClickUnidentify\nclick ButtonBind OnClickBindPNumber");
        Login(game, Bind, number);
        game.Do($"click {Bind}Commit OnClickBindPNumber");
        return game;
    }

    [Fact]
    public void Job01_FirstStartWritesStartFileAndOpensStartMenu()
    {
        // This test starts the game without the Online factory; Job02 shows that this case ends in
        // the offline state.
        using var game = new Game();
        game.Do("wait 0.1");
        // With no start file given, the game writes this value on its first start.
        Assert.Equal("0;1;0.7;1;", game.File("start.txt"));
        Assert.Equal("True", game.Show("Canvas/ButtonChangeAccount", "active"));
    }

    [Fact]
    public void Job02_ProbeWithoutServerShowsOffline()
    {
        using var game = new Game();
        // Waiting 0.6 s gives the probe time to fail, so the Offline panel shows while LinkServer
        // stays hidden.
        game.Do("wait 0.6");
        Assert.Equal("True", game.Show("Canvas/Offline", "active"));
        Assert.Equal("False", game.Show("Canvas/LinkServer", "active"));
    }

    [Fact]
    public void Job02_ProbeOnlineReportsStartAndOffersLoginAndUpdate()
    {
        using var game = Game.Online();
        Assert.Equal("True", game.Show(Phone.TrimEnd('/'), "active"));
        Assert.Equal("1.1", game.Show("Canvas/UpdatePanel/VersionText"));
        // The online probe must have sent a message whose optype is 100.
        game.Saw(Regex.Escape("\"optype\":100"));
    }

    [Fact]
    public void Job02_UpdateNoticeOffWhenStartFileSaysSo()
    {
        // This start file differs from the one Job01 writes only in its last field, and that field
        // hides the update panel.
        using var game = Game.Online("start.txt=0;1;0.7;0;");
        Assert.Equal("False", game.Show("Canvas/UpdatePanel", "active"));
    }

    [Fact]
    public void Job11_UserFileKeepsAccountAndLoginSyncsWhenServerDateIsOlder()
    {
        using var game = Game.Online();
        game.Do($"click {Phone}TextUnidentify OnClickUnidentify");
        string uuid = game.Show("Canvas/TextUuid");
        // Raising the stored lastLoginDate from 20.. to 29.. makes the local date later than the
        // server's, which sets up the sync case the test name describes.
        File.WriteAllText(Path.Combine(game.Data, "user.ini"), File.ReadAllText(Path.Combine(game.Data, "user.ini")).Replace("lastLoginDate=20", "lastLoginDate=29"));
        // The restarted game reads the same user.ini, so the uuid survives the restart.
        using var again = game.Restart(true);
        Assert.Equal(uuid, again.Show("Canvas/TextUuid"));
        again.Saw(Regex.Escape($"/btl/login?uuid={uuid}"));
        again.Saw($"writesave -> WRITESAVE_SUCCESS");
        // After the sync, the file holds a date starting with 2 again, with an empty pnumber and
        // no play time.
        Assert.Matches($"uuid={uuid}\npnumber=\nstatus=False\nlastLoginDate=2...-..-.. ..:..:..\ntotalPlayTime=0.0", again.File("user.ini"));
    }

    [Fact]
    public void Job03_GuestGetsUuidAndBindButton()
    {
        using var game = Game.Online();
        game.Do($"click {Phone}TextUnidentify OnClickUnidentify");
        // A new guest's uuid is at least 10000.
        Assert.True(long.Parse(game.Show("Canvas/TextUuid")) >= 10000);
        Assert.Equal("True", game.Show("Canvas/ButtonBind", "active"));
        Assert.Equal("False", game.Show(Phone.TrimEnd('/'), "active"));
    }

    [Fact]
    public void Job04_PhoneLoginChecksNumberAndCode()
    {
        using var game = Game.Online();
        // A number with ten digits and one with a letter both get the same tip.
        foreach (var bad in new[] { "1390000000", "1390000000x" })
        {
            game.Do($"type {Phone}PhoneNumber {bad}\nclick {Phone}PhoneNumber OnPhoneNumberEnd");
            Assert.Equal("手机号不规范，请重新输入", game.Show(Phone + "Tips"));
        }
        // A wrong code is entered on purpose, so the commit below must be refused.
        Login(game, Phone, "13900000004", "000000x");
        Assert.Equal("重新发送(60)", game.Show(Phone + "ButGetCode/RemainTime"));
        Assert.Equal("False", game.Show(Phone + "ButGetCode", "enabled"));
        // The request button is disabled while its 60 s countdown runs, and clicking it gives a
        // "disabled" line.
        Assert.Contains("! " + Phone + "ButGetCode is disabled", game.Do($"click {Phone}ButGetCode OnClickGetCode"));
        game.Do($"wait 1\nclick {Phone}Commit OnClickCommitCode");
        // Waiting 1 s moves the countdown from 60 to 59.
        Assert.Equal("重新发送(59)", game.Show(Phone + "ButGetCode/RemainTime"));
        Assert.Equal("验证码错误！", game.Show(Phone + "IdentifyTip"));
        game.Do($"type {Phone}IdentifyCode {Server.Code("13900000004")}\nclick {Phone}IdentifyCode OnIndentifyCodeEnd\nclick {Phone}Commit OnClickCommitCode");
        // The shown number keeps its first three and last four digits and masks the rest, while
        // user.ini stores it in full.
        Assert.Equal("139****0004", game.Show("Canvas/TextPNumber"));
        Assert.Contains("pnumber=13900000004", game.File("user.ini"));
    }

    [Fact]
    public void Job05_BindNumberAndChooseSaveWhenNumberHasAccount()
    {
        // The first game binds a new number, so its saves, including this start file, go to the
        // server.
        using (var first = Bound("13900000005", "start.txt=2;1;0.7;1;"))
        {
            Assert.Equal("139****0005", first.Show("Canvas/TextPNumber"));
            Assert.Equal("False", first.Show(Bind.TrimEnd('/'), "active"));
        }
        // The second guest binds the same number, so it is asked to choose and Yes takes the
        // server save.
        using var second = Bound("13900000005");
        Assert.Equal("True", second.Show(Bind + "Choice", "active"));
        second.Do($"click {Bind}Choice/Yes OnClickBindYes");
        Assert.Equal("绑定成功!", second.Show("Canvas/OpTips(Clone)/Text"));
        // The tip is gone after 1.1 s.
        second.Do("wait 1.1");
        Assert.Null(second.Show("Canvas/OpTips(Clone)/Text"));
        second.Saw(Regex.Escape("/btl/readsave"));
        second.Do("click Canvas/QuitButton OnClickQuit");
        // This game started without a start file, so the leading 2 on quit must come from the
        // first game's save.
        Assert.StartsWith("2;", second.File("start.txt"));
    }

    [Fact]
    public void Job06_SwitchAccountRefusesSameNumberAndTakesServerSave()
    {
        string uuid;
        // The uuid of the bound account is kept for comparison once the switch is done.
        using (var other = Bound("13900000066", "start.txt=2;1;0.7;1;"))
            uuid = other.Show("Canvas/TextUuid");
        using var game = Game.Online();
        Login(game, Phone, "13900000006");
        game.Do($"click {Phone}Commit OnClickCommitCode\nclick ButtonChangeAccount OnClickChangeAccount");
        // Typing the number that is already logged in is refused before any code is requested.
        game.Do($"type {Bind}PhoneNumber 13900000006\nclick {Bind}PhoneNumber OnPhoneNumberEnd");
        Assert.Equal("禁止切换到当前账号", game.Show(Bind + "Tips"));
        Login(game, Bind, "13900000066");
        game.Do($"click {Bind}Commit OnClickBindPNumber");
        Assert.Equal("切换成功!", game.Show("Canvas/OpTips(Clone)/Text"));
        Assert.Equal(uuid, game.Show("Canvas/TextUuid"));
        Assert.Equal("139****0066", game.Show("Canvas/TextPNumber"));
        game.Do("click Canvas/QuitButton OnClickQuit");
        Assert.StartsWith("2;", game.File("start.txt"));
    }

    [Fact]
    public void Job07_QuitSavesAndReports()
    {
        using var game = Game.Online();
        game.Do($"click {Phone}TextUnidentify OnClickUnidentify");
        string uuid = game.Show("Canvas/TextUuid");
        Assert.Contains("quit", game.Do("click Canvas/QuitButton OnClickQuit"));
        // End is called before the exit files and the server log are checked.
        game.End();
        Assert.Contains("childhood=false", game.File("achievements.ini"));
        game.Saw(Regex.Escape($"quit?uuid={uuid} -> QUIT_SUCCESS"));
        game.Saw(Regex.Escape("POST /btl/dep/game"));
        // Play time is written with three decimals.
        Assert.Matches("totalPlayTime=\\d\\.\\d{3}", game.File("user.ini"));
    }

    [Fact]
    public void Job08_DoubleEscapeOpensExitWindowOnlyWithinTime()
    {
        using var game = new Game();
        // Two Escape presses 0.7 s apart do not open the exit window, but presses 0.3 s apart do.
        game.Do("key Escape\nwait 0.7\nkey Escape");
        Assert.Equal("False", game.Show("Canvas/ExitWindow", "active"));
        game.Do("key Escape\nwait 0.3\nkey Escape");
        Assert.Equal("True", game.Show("Canvas/ExitWindow", "active"));
        game.Do("click Canvas/ExitWindow/Cancel OnClickExitCancel");
        Assert.Equal("False", game.Show("Canvas/ExitWindow", "active"));
        Assert.Contains("quit", game.Do("key Escape\nkey Escape\nclick Canvas/ExitWindow/Yes OnClickExitYes"));
    }

    [Fact]
    public void Job09_ExceptionReachesServerAsCrash()
    {
        using var game = Game.Online();
        game.Do($"click {Phone}TextUnidentify OnClickUnidentify\nclick ButtonBind OnClickBindPNumber");
        // Going back from the bind panel is expected to throw, and the game's output shows the
        // exception.
        Assert.Contains("[Exception] NullReferenceException", game.Do($"click {Bind}Back OnEnterUnidentify\nwait 0.2"));
        // The crash reaches the server as optype 1, along with the guest's uuid.
        game.Saw($"\"optype\":1,.*\"uuid\":{game.Show("Canvas/TextUuid")}");
    }

    [Fact]
    public void Job10_FeedbackFormWithPicture()
    {
        using var game = new Game(gallery: Path.Combine(AppContext.BaseDirectory, "Resources", "大图", "床.png"), online: true);
        // Uploading an empty form shows the warning.
        game.Do("click Canvas/FeedBack SetActive true\nclick Canvas/FeedBack/Others/Upload OnClickUpload");
        Assert.Equal("True", game.Show("Canvas/FeedBack/Warning", "active"));
        // 120 characters are typed, but the counter stops at 100/100, and the uploaded description
        // holds exactly 100 of them.
        game.Do($"type Canvas/FeedBack/Others/InputField {new string('字', 120)}");
        Assert.Equal("(字数：100/100)", game.Show("WordsTip"));
        // Type2 is switched on and 139 is typed as contact before the gallery picture is taken.
        game.Do("click Canvas/FeedBack/Others/Type2 isOn true\ntype Canvas/FeedBack/Others/PhoneNum 139\nclick Canvas/FeedBack/Others/GetPic OnClickGetPic");
        // The picture taken from the gallery file shows as a 480x360 texture.
        Assert.Equal("480x360", game.Show("ScreenShootPic", "texture"));
        game.Do("click Canvas/FeedBack/Others/ShowHelp OnClickShowHelp");
        Assert.Equal("True", game.Show("Canvas/FeedBack/Help", "active"));
        game.Do("click Canvas/FeedBack/Others/Upload OnClickUpload\nwait 0.2");
        Assert.Equal("True", game.Show("Canvas/FeedBack/SuccessTip", "active"));
        // The stored feedback carries the type codes, the trimmed text, the contact and the
        // picture as base64img.
        game.Saw("stored feedback: .*\"fbType\":\"DF;PB;\",\"discription\":\"字{100}\".*\"contact\":\"139;\",\"base64img\":\"iVBOR");
        game.Do("click Canvas/FeedBack/Cancel OnClickCancel");
        Assert.Equal("False", game.Show("Canvas/FeedBack", "active"));
    }

    [Fact]
    public void Job10_PictureThatIsNoImageShowsTip()
    {
        // A text file is given as the gallery pick, so loading it cannot give a picture.
        using var game = new Game(gallery: Path.Combine(AppContext.BaseDirectory, "Resources", "config.txt"));
        game.Do("wait 0.1\nclick Canvas/FeedBack SetActive true\nclick Canvas/FeedBack/Others/GetPic OnClickGetPic");
        Assert.Equal("True", game.Show("Canvas/FeedBack/Others/ImTip", "active"));
        // No texture is set when the pick is not an image.
        Assert.Equal("none", game.Show("ScreenShootPic", "texture"));
    }
}
