/*
 * Drives chapter 2's puzzles end to end through the Game harness. Ch2 writes a start file and a
 * chapter 2 save built from the solved markers and toolbar entries a test asks for, then loads the
 * chapter. Each test then sends clicks, waits and pointer moves, and reads object fields, the
 * files in the data folder or the server's log. Tests that check timing records start the server
 * and compare each reported duration against a stopwatch taken around the play.
 */
using Xunit;

/// <summary>Jobs 30 to 37 and chapter 2's part of the others.</summary>
public class Chapter2Tests
{
    /// <summary>
    /// The save has five lines: the third lists solved markers after "gamefinished;" and the fourth
    /// lists toolbar entries after "toolsintoolbar;". start defaults to a first field of 2, and
    /// Job37 passes "3;1;0.7;1;" to see what changes when that field is already 3.
    /// </summary>
    static Game Ch2(string solved = "", string tools = "", bool online = false, string start = "2;1;0.7;1;")
    {
        // The doubled backslash keeps a literal backslash-n in the text, which Game turns into a
        // newline when it writes the file. A '|' inside solved or tools would split this spec into
        // another file.
        var game = new Game($"start.txt={start}|save2.sav=;;1\\n0;\\ngamefinished;{solved}\\ntoolsintoolbar;{tools}\\nvanishedtools;", online: online);
        game.Do(Game.Chapter2);
        return game;
    }

    /// <summary>
    /// A toolbar entry is an id and two image paths joined by commas and closed by a semicolon, so
    /// entries can simply be concatenated, as Job37 does with Card and a second entry.
    /// </summary>
    const string Card = "tool_studentcard,大图/学生证,工具/学生证;", Book = "Canvas/dormitory/LockBookGame/LB/";
    /// <summary>
    /// The quarter-second wait after each click lets the tile settle before the next click or a
    /// position check. In Job30 the 22-click sequence alone adds 5.5 s, which is above the lower
    /// bound of 5 that the reported duration is checked against.
    /// </summary>
    static string Tile(int id) => $"click {Book}Num{id} OnClickButton{id}\nwait 0.25\n";
    /// <summary>
    /// Picks a character button on the print machine, presses one keyboard button per digit, then
    /// Enter. The Enter line has no trailing newline, so callers put "\n" before anything they
    /// append.
    /// </summary>
    static string Pad(string choice, string digits) => $"click Canvas/PrintMachine/Choose/{choice} OnClick{choice}\n" +
        string.Concat(digits.Select(d => $"click Canvas/PrintMachine/Keyboard OnClickButtonNumber{d}\n")) + "click Canvas/PrintMachine/Keyboard OnClickButtonEnter";
    /// <summary>
    /// The save checks in Job32 and Job35 read the file only after this return, and the 2.5 s wait
    /// lets the start menu finish loading first.
    /// </summary>
    const string Leave = "click Canvas/MenuPanel/ReturnStartMenu OnClickButtonReturnStartMenu\nwait 2.5";

    [Fact]
    public void Job30_BookLockSlidesToOpen()
    {
        // Online, so the server is running and records the play for the duration check at the end.
        using var game = Ch2(online: true);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Tile 1 alone moves to (-50, -50, 0), tile 3 then moves to the origin, and Reset puts
        // tile 3 back at (-100, -50, 0), so moves persist until Reset.
        game.Do("click BookShelf OnClickStartGame\n" + Tile(1));
        Assert.Equal("(-50, -50, 0)", game.Show(Book + "Num1", "pos"));
        game.Do(Tile(3));
        Assert.Equal("(0, 0, 0)", game.Show(Book + "Num3", "pos"));
        game.Do($"click {Book}Reset OnClickReset");
        Assert.Equal("(-100, -50, 0)", game.Show(Book + "Num3", "pos"));
        // From the reset layout, this fixed sequence of 22 moves opens the book, swaps the locked
        // and open book objects and plays effect0.
        game.Do(string.Concat(new[] { 3, 7, 6, 4, 3, 7, 1, 2, 5, 7, 1, 6, 4, 1, 6, 2, 5, 6, 2, 4, 1, 2 }.Select(Tile)));
        Assert.Equal("True", game.Show(Book + "OpenBook", "active"));
        Assert.Equal("False", game.Show(Book + "LockBook", "active"));
        Assert.Equal("effect0", game.Show("MusicControler", "clip"));
        // Time up to the book opening, taken before leaving so that the quit and loading waits
        // cannot raise the upper bound.
        double open = clock.Elapsed.TotalSeconds;
        game.Do(Leave + "\nclick Canvas/QuitButton OnClickQuit");
        // Saw waits for the server to log the record. [^}]* lets other fields sit between
        // gamestatus and duration while keeping the match inside one record object.
        var book = game.Saw("\"gamecode\":9,\"gamestatus\":true,[^}]*\"duration\":([\\d.]+)");
        Assert.InRange(double.Parse(book.Groups[1].Value), 5, open);
    }

    [Fact]
    public void Job31_BinaryLockLightsLampsInOrder()
    {
        using var game = Ch2();
        // Pressing Switch1 first leaves Lamp1 on 灯灭, while after Reset pressing Switch2 first
        // gives 灯亮, so which lamp lights depends on the order of presses.
        game.Do("click BinaryLockTrigger OnClickStartGame\nclick Canvas/BinaryLock/Switch1 OnClickSwitch1");
        Assert.Equal("灯灭", game.Show("Canvas/BinaryLock/Lamp1", "sprite"));
        // Reset also turns Switch1's sprite back to 关.
        game.Do("click Canvas/BinaryLock/Reset OnClickReset");
        Assert.Equal("关", game.Show("Canvas/BinaryLock/Switch1", "sprite"));
        game.Do("click Canvas/BinaryLock/Switch2 OnClickSwitch2");
        Assert.Equal("灯亮", game.Show("Canvas/BinaryLock/Lamp1", "sprite"));
        // Twelve more presses light lamps 1 to 4 and leave lamp 5 on 灯灭. The three presses after
        // that close the lock panel and hide its trigger.
        game.Do(string.Concat(new[] { 2, 1, 3, 4, 1, 3, 2, 4, 1, 1, 2, 3 }.Select(i => $"click Canvas/BinaryLock/Switch{i} OnClickSwitch{i}\n")));
        Assert.Equal(new[] { "灯亮", "灯亮", "灯亮", "灯亮", "灯灭" }, Enumerable.Range(1, 5).Select(i => game.Show("Canvas/BinaryLock/Lamp" + i, "sprite")));
        game.Do("click Canvas/BinaryLock/Switch4 OnClickSwitch4\nclick Canvas/BinaryLock/Switch3 OnClickSwitch3\nclick Canvas/BinaryLock/Switch1 OnClickSwitch1");
        Assert.Equal("False", game.Show("Canvas/BinaryLock", "active"));
        Assert.Equal("False", game.Show("BinaryLockTrigger", "active"));
    }

    [Fact]
    public void Job32_PrintMachineHandsOutItsToolOnce()
    {
        // Card fills ToolSlot1, so the tool handed out here lands in ToolSlot2.
        using var game = Ch2(tools: Card);
        // The code typed after Btn1 here is refused, raising ErrorTip.
        game.Do("click Printer OnClickItemShowExtra\n" + Pad("Btn1", "237846271"));
        Assert.Equal("True", game.Show("Canvas/PrintMachine/Keyboard/ErrorTip", "active"));
        // The 1.1 s wait comes before Retry. returnlastlevel goes back to the choice of button so
        // that Btn2 can be taken.
        game.Do("wait 1.1\nclick Canvas/PrintMachine/Keyboard OnClickButtonRetry\nclick Canvas/PrintMachine returnlastlevel\n" + Pad("Btn2", "201171014"));
        Assert.Equal("False", game.Show("Canvas/PrintMachine", "active"));
        // After tool_byz is picked up, entering the same Btn2 code again leaves tool_byz hidden,
        // so the machine gives its tool only once.
        game.Do("click tool_byz OnClickImage\nclick Printer OnClickItemShowExtra\n" + Pad("Btn2", "201171014"));
        Assert.Equal("False", game.Show("tool_byz", "active"));
        Assert.Equal("编译战(Clone)", game.Show("ToolSlot2", "sprite"));
    }

    [Fact]
    public void Job32_SecondCharacterCodeMarksOnlyItsOwnPuzzle()
    {
        // With ProgramGame already solved, choosing Btn1 and backing out without a code, then
        // solving Btn2, must save printM_byz and no printM_xwz marker.
        using var game = Ch2(solved: "ProgramGame;", tools: Card);
        game.Do("click Printer OnClickItemShowExtra\nclick Canvas/PrintMachine/Choose/Btn1 OnClickBtn1\nclick Canvas/PrintMachine returnlastlevel\n" + Pad("Btn2", "201171014") + "\n" + Leave);
        Assert.Contains("printM_byz;", game.File("save2.sav"));
        Assert.DoesNotContain("printM_xwz", game.File("save2.sav"));
    }

    [Fact]
    public void Job33_ComputerLoginAfterPowerOn()
    {
        using var game = Ch2();
        // Without power, the computer desk only answers with the dialog line asserted next.
        game.Do("click ComputerDesk OnClickItemShowExtraG");
        Assert.Equal("电脑没有电。", game.Show("Canvas/Dialog/Text"));
        // PowerSwitch turns the power on. Then, 0.4 s after the start effect, the panel's scale
        // begins with 1.2.
        game.Do("click PowerSwitch OnClickChangeState\nclick ComputerDesk OnClickItemShowExtraG\nclick Canvas/Computer OnClickStartEffect\nwait 0.4");
        Assert.StartsWith("(1.2", game.Show("Canvas/Computer", "scale"));
        // A seven-digit entry raises InputError with a dialog hint. The eight-digit entry that
        // follows opens the desktop, hides the login part and shows the success line.
        game.Do("type Canvas/Computer/LoginPart/InputField 1002062\nclick Canvas/Computer/LoginPart/Enter OnClickButtonEnter");
        Assert.Equal("True", game.Show("Canvas/Computer/InputError", "active"));
        Assert.Equal("密码不对，再想想。", game.Show("Canvas/Dialog/Text"));
        game.Do("type Canvas/Computer/LoginPart/InputField 10020625\nclick Canvas/Computer/LoginPart/Enter OnClickButtonEnter");
        Assert.Equal("True", game.Show("Canvas/Computer/Desktop", "active"));
        Assert.Equal("False", game.Show("Canvas/Computer/LoginPart", "active"));
        Assert.Equal("登录成功，桌面上有一个编程游戏。", game.Show("Canvas/Dialog/Text"));
    }

    [Fact]
    public void Job34_RoadArrowTurnsAndSwitchesRoad()
    {
        using var game = Ch2();
        // Two rotations with 1 s and 0.9 s waits leave the arrow at 180 degrees about z with
        // RightRoad shown. One more rotation, read 1.9 s later, gives an angle of 2 with LeftRoad
        // back.
        game.Do("click DoorToRoad OnClickItemChangeScene\nclick Arrow OnClickStartRotate\nwait 1\nclick Arrow OnClickStartRotate\nwait 0.9");
        Assert.Equal("(0, 0, 180)", game.Show("Arrow", "rot"));
        Assert.Equal("True", game.Show("RightRoad", "active"));
        Assert.Equal("False", game.Show("LeftRoad", "active"));
        game.Do("click Arrow OnClickStartRotate\nwait 1.9");
        Assert.Equal("(0, 0, 2)", game.Show("Arrow", "rot"));
        Assert.Equal("True", game.Show("LeftRoad", "active"));
    }

    [Fact]
    public void Job35_SwitchTogglesAndIsKept()
    {
        // The dianzhacpt2 marker in the save makes the room start with PowerOn shown.
        using var game = Ch2(solved: "dianzhacpt2;");
        Assert.Equal("True", game.Show("PowerOn", "active"));
        // Turning the switch off shows PowerOff and plays effect4. After leaving, the marker is
        // gone from the save, so the marker's presence holds the on state.
        game.Do("click PowerSwitch OnClickChangeState");
        Assert.Equal("False", game.Show("PowerOn", "active"));
        Assert.Equal("True", game.Show("PowerOff", "active"));
        Assert.Equal("effect4", game.Show("MusicControler", "clip"));
        game.Do(Leave);
        Assert.DoesNotContain("dianzhacpt2", game.File("save2.sav"));
    }

    [Fact]
    public void Job36_PhonePanelClosedWithTiming()
    {
        // The power is on and the server running, because the phone and computer records are read
        // from the server log.
        using var game = Ch2(solved: "dianzhacpt2;", online: true);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        game.Do("click Phone OnClickStartGame");
        Assert.Equal("我的手机，屏幕锁着。", game.Show("Canvas/Dialog/Text"));
        Assert.Equal("1", game.Show("Canvas/MobilePhone/Close", "alpha"));
        // The Close control starts at alpha 1. The 0.3 s wait before closing sets the lower bound
        // on the recorded duration.
        game.Do("wait 0.3\nclick Canvas/MobilePhone/Close OnClickItemDetailBPD");
        double closed = clock.Elapsed.TotalSeconds;
        // Opening the phone a second time must show the panel active and not faded to alpha 0.
        game.Do("click Phone OnClickStartGame");
        var phone = game.Do("show Canvas/MobilePhone");
        Assert.Contains("active=True", phone);
        Assert.DoesNotContain("alpha=0", phone);
        game.Do("click ComputerDesk OnClickItemShowExtraG\nclick Canvas/Computer/Close OnClickItemDetailBPD\n" + Leave + "\nclick Canvas/QuitButton OnClickQuit");
        // Closing the input lets the game quit and exit before the log is searched for the
        // records.
        game.End();
        // The record with code 11 must show one click and a duration between the 0.3 s wait and
        // the stopwatch reading taken just after closing. A record with code 12 and one click must
        // also appear.
        var phoneTime = game.Saw("\"gamecode\":11,\"gamestatus\":false,\"clicks\":1,\"temptime\":[^,]*,\"duration\":([\\d.]+)");
        Assert.InRange(double.Parse(phoneTime.Groups[1].Value), 0.3, closed);
        game.Saw("\"gamecode\":12,\"gamestatus\":false,\"clicks\":1,");
    }

    [Fact]
    public void Job19_ToiletUnblockedWithPump()
    {
        // The pump sits in ToolSlot1. Using it in the bathroom with the pointer at (1040, 580)
        // cleans the toilet, writes dredger to achievements.ini and adds matongGame to the save.
        using var game = Ch2(tools: "tool_pump,大图/皮搋子,工具/皮搋子;");
        game.Do("click DoorToBathroom OnClickItemChangeScene\nclick ToolSlot1 OnClickButtonTools\nmouse 1040 580\nwait 0.3");
        Assert.Equal("True", game.Show("ToiletClean", "active"));
        Assert.Equal(" 恭喜您达成马桶疏通员成就！", game.Show("Canvas/UI/info/infotext"));
        Assert.Contains("dredger=true", game.File("achievements.ini"));
        Assert.Contains("matongGame;", game.File("save2.sav"));
    }

    [Fact]
    public void Job37_CompletionRaisesChapterAndGoesToSelect()
    {
        // Two toolbar entries are given so that the completion can be seen to empty the toolbar
        // line.
        using var game = Ch2(tools: Card + "tool_yuepu,大图/乐谱,工具/乐谱;");
        // Passing the game at chapter 2 sets start.txt's first field to 3, records the university
        // achievement, empties the toolbar and opens the questionnaire.
        game.Do("click Canvas/MenuPanel/PassTheGame PassTheGame\nwait 0.1");
        Assert.Equal("3;1;0.7;1;", game.File("start.txt"));
        Assert.Contains("university=true", game.File("achievements.ini"));
        Assert.Contains("toolsintoolbar;\n", game.File("save2.sav"));
        Assert.Equal("True", game.Show("Canvas/Questionaire", "active"));
        Assert.Equal(" 恭喜您达成大学毕业成就！", game.Show("Canvas/UI/info/infotext"));
    }

    [Fact]
    public void Job37_CompletionCountsOnlyAtChapterTwo()
    {
        // Already at 3, passing again leaves start.txt as it was and shows the chapter select with
        // Door3 but no questionnaire.
        using var game = Ch2(start: "3;1;0.7;1;");
        game.Do("click Canvas/MenuPanel/PassTheGame PassTheGame\nwait 0.1");
        Assert.Equal("3;1;0.7;1;", game.File("start.txt"));
        Assert.Equal("True", game.Show("Canvas/Door3", "active"));
        Assert.Equal("False", game.Show("Canvas/Questionaire", "active"));
    }
}
