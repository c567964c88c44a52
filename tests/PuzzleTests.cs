/*
 * Plays chapter 1's treasure board, block puzzle, electronic lock, tutorial and share panel
 * through Game, each started by Ch1 with chosen solved markers and tools. Positions are checked
 * after pointer moves given in screen coordinates. The share test reads the server's log for the
 * order of its share records.
 */
using Xunit;
using static Chapter1Tests;

/// <summary>Jobs 20 to 23 and 29: chapter 1's puzzles, tutorial and share.</summary>
public class PuzzleTests
{
    /// <summary>
    /// Prefix for clicks on the treasure board, to which the method name is appended.
    /// </summary>
    const string Board = "click Canvas/LockGame1 ";

    /// <summary>
    /// Enters the next room and starts the treasure board.
    /// </summary>
    const string ToBoard = "click DoorOpen OnClickItemChangeScene\nclick TreasureBox OnClickStartGame\n";

    /// <summary>
    /// One keypad click per digit, each ending in a newline so that Enter or a wait can follow
    /// directly.
    /// </summary>
    static string Keys(string digits) => string.Concat(digits.Select(d => $"click Canvas/ElLock OnClickButtonNumber{d}\n"));

    [Fact]
    public void Job20_TreasureSolvedByTwoTurns()
    {
        using var game = Ch1(solved: "DoorGame;");
        // With the pointer at (860, 440), the area marker CS goes to (-100, -100, 0). Two turns
        // then bring piece AN (14) to the origin, whose name is quoted in the show command because
        // it contains a space.
        game.Do($"{ToBoard}wait 0.6\nmouse 860 440\n{Board}OnClickChooseArea");
        Assert.Equal("(-100, -100, 0)", game.Show("Canvas/LockGame1/CS", "pos"));
        game.Do($"{Board}OnClickCS\n{Board}OnClickCS\nwait 0.6");
        Assert.Equal("(0, 0, 0)", game.Show("\"AN (14)\"", "pos"));
        // A second area at (1060, 640) and one turn solve the board: it closes, the achievement is
        // shown and written, LockTresure is saved and TreasureBox is hidden.
        game.Do($"mouse 1060 640\n{Board}OnClickChooseArea\n{Board}OnClickCS\nwait 0.5");
        Assert.Equal("False", game.Show("Canvas/LockGame1", "active"));
        Assert.Equal("恭喜您达成宝藏挖掘者成就！", game.Show("Canvas/UI/info/infotext"));
        Assert.Contains("wajue=true", game.File("achievements.ini"));
        Assert.Contains("LockTresure;", game.File("save1.sav"));
        Assert.Equal("False", game.Show("TreasureBox", "active"));
    }

    [Fact]
    public void Job20_AreaChosenByPointerCorner()
    {
        using var game = Ch1(solved: "DoorGame;");
        // A pointer near the far corner puts CS at (300, 300, 0), and one at (0, 0) puts it at
        // (-300, -300, 0).
        game.Do($"{ToBoard}mouse 1900 1060\n{Board}OnClickChooseArea");
        Assert.Equal("(300, 300, 0)", game.Show("Canvas/LockGame1/CS", "pos"));
        game.Do($"mouse 0 0\n{Board}OnClickChooseArea");
        Assert.Equal("(-300, -300, 0)", game.Show("Canvas/LockGame1/CS", "pos"));
    }

    /// <summary>
    /// Uses the tool in ToolSlot1 with the pointer at (960, 540) to open the block puzzle.
    /// </summary>
    const string ToBlocks = "click DoorOpen OnClickItemChangeScene\nclick ToolSlot1 OnClickButtonTools\nmouse 960 540\nwait 0.3";

    [Fact]
    public void Job21_BlockPuzzleSolvedByLandingSixBlocks()
    {
        using var game = Ch1(solved: "DoorGame;", tools: PuzzleBox);
        // A drag 200 px to the right leaves Block1 at (-3, 1.5, -4), and colliding with Plane then
        // moves it to (-5, 1.5, -4).
        game.Do($"{ToBlocks}\nclick Block1 OnClickPointerDown\nmouse 1160 540\nclick Block1 OnClickPointerUp");
        Assert.Equal("(-3, 1.5, -4)", game.Show("Block1", "pos"));
        game.Do("collide Block1 Plane");
        Assert.Equal("(-5, 1.5, -4)", game.Show("Block1", "pos"));
        // Five blocks landing on CD at 1.25 and Block6 at 1.3 do not finish the puzzle. Block6
        // again at 1.25 does: BlockControl is removed, so Show finds no field and returns null,
        // and the main view comes back.
        game.Do(string.Concat(Enumerable.Range(1, 5).Select(i => $"collide Block{i} CD 1.25\n")) + "collide Block6 CD 1.3");
        Assert.Equal("True", game.Show("BlockControl", "active"));
        game.Do("collide Block6 CD 1.25\nwait 0.1");
        Assert.Null(game.Show("BlockControl", "active"));
        Assert.Equal("1", game.Show("Canvas", "alpha"));
        Assert.Equal("1", game.Show("Canvas/ZMBoxDetail", "alpha"));
        Assert.Equal("True", game.Show("\"Main Camera0\"", "active"));
        Assert.Equal("False", game.Show("PuzzleTable", "active"));
        Assert.Equal("False", game.Show("ToolSlot1", "active"));
    }

    [Fact]
    public void Job21_ReturnLeavesPuzzleUnsolved()
    {
        using var game = Ch1(solved: "DoorGame;", tools: PuzzleBox);
        // Return after one landing removes the blocks and restores the main view, and after Drag
        // the puzzle controls are shown again.
        game.Do($"{ToBlocks}\ncollide Block1 CD 1.2\nclick BlockControl/Return OnClickReturn\nwait 0.1");
        Assert.Null(game.Show("Block1", "active"));
        Assert.Equal("1", game.Show("Canvas", "alpha"));
        Assert.Equal("True", game.Show("\"Main Camera0\"", "active"));
        game.Do(Drag(1, 0, 0));
        Assert.Equal("True", game.Show("BlockControl", "active"));
    }

    [Fact]
    public void Job22_ElectronicLockEndsChapterWithScratchCard()
    {
        using var game = Ch1(solved: "DoorGame;", tools: "tool_map,大图/地图,工具/地图;");
        // 2580 and Enter with only the map in the toolbar are refused: ErrorTip shows and Digit1
        // is hidden.
        game.Do("click DoorOpen OnClickItemChangeScene\nclick SafeBox OnClickItemShowExtra\n" + Keys("2580") + "click Canvas/ElLock OnClickButtonEnter");
        Assert.Equal("True", game.Show("Canvas/ElLock/ErrorTip", "active"));
        Assert.Equal("False", game.Show("Canvas/ElLock/Digit1", "active"));
        // After 1.1 s the tip is gone and Digit1 shows 数字2(Clone). After Retry it shows 数字8(Clone)
        // at alpha 0.3.
        game.Do("wait 1.1");
        Assert.Equal("False", game.Show("Canvas/ElLock/ErrorTip", "active"));
        Assert.Equal("数字2(Clone)", game.Show("Canvas/ElLock/Digit1", "sprite"));
        game.Do("click Canvas/ElLock OnClickButtonRetry");
        Assert.Equal("数字8(Clone)", game.Show("Canvas/ElLock/Digit1", "sprite"));
        Assert.Equal("RGBA(1, 1, 1, 0.3)", game.Show("Canvas/ElLock/Digit1", "color"));
        // With the scratch card in use, five digit presses and no Enter end the chapter:
        // start.txt's first field becomes 2, ELock is saved with an empty toolbar, childhood is
        // written and Door1 is shown.
        game.Do("click tool_ggk OnClickImage\n" + Keys("25801") + "wait 0.1");
        Assert.Equal("2;1;0.7;1;", game.File("start.txt"));
        Assert.Matches("ELock;.*\ntoolsintoolbar;\n", game.File("save1.sav"));
        Assert.Contains("childhood=true", game.File("achievements.ini"));
        Assert.Equal("True", game.Show("Canvas/Door1", "active"));
    }

    [Fact]
    public void Job23_TutorialStepsOnce()
    {
        using var game = Ch1(tools: "tool_key,大图/钥匙,工具/钥匙;");
        // Using a tool starts the tutorial with its first line, and the finger appears at (-400,
        // -380, 0) turned 45 degrees.
        game.Do("click ToolSlot1 OnClickButtonTools\nclick ToolSlot1 OnPointerUpTools");
        Assert.Equal("点击工具栏中的道具可以查看详情。", game.Show("Canvas/Teaching/TeachDialogBox/Text"));
        var finger = game.Do("show FingerClick");
        Assert.Contains("pos=(-400, -380, 0)", finger);
        Assert.Contains("rot=(0, 0, 45)", finger);
        game.Do("click Canvas/Teaching/TeachDialogBox OnClickDialog\nclick Canvas/Teaching teachClickDesk");
        Assert.Equal("点击书桌看看。", game.Show("TeachDialogBox/Text"));
        Assert.Equal("(300, 100, 0)", game.Show("FingerClick", "pos"));
        // The second teachClickDesk after the desk step hides the dialog instead of repeating the
        // step.
        game.Do("click Canvas/Teaching/TeachDialogBox OnClickDialog\nclick Canvas/Teaching teachClickDesk");
        Assert.Equal("False", game.Show("TeachDialogBox", "active"));
        game.Do("click Canvas/Teaching teachClickDeskOpen");
        Assert.Equal("True", game.Show("MaskDesk", "active"));
        game.Do("click Canvas/Teaching teachClickDeskDetial\nclick Canvas/Teaching/TeachDialogBox OnClickDialog");
        Assert.Equal("照片背面写着什么？", game.Show("TeachDialogBox/Text"));
        // With the light and moving spot switched on, 0.5 s later the spotlight is at (0, 0, 60)
        // and the finger at (312.2, -138.14, 0).
        game.Do("click Canvas/Teaching/TeachDialogBox OnClickDialog\nclick Canvas/Teaching SetLightActive true\nclick Canvas/Teaching SetMoveSpot true\nwait 0.5");
        Assert.Equal("False", game.Show("TeachDialogBox", "active"));
        Assert.Equal("(0, 0, 60)", game.Show("SpotLight", "pos"));
        Assert.Equal("(312.2, -138.14, 0)", game.Show("Finger", "pos"));
        game.Do(Drag(1, 600, 0) + "\nclick Canvas/Teaching/TeachDialogBox OnClickDialog");
        Assert.Equal("去客厅看看吧。", game.Show("TeachDialogBox/Text"));
        // After the last step's dialog the finger stops moving: its position is the same 0.3 s
        // later.
        string stopped = game.Show("Finger", "pos");
        game.Do("wait 0.3");
        Assert.Equal(stopped, game.Show("Finger", "pos"));
    }

    [Fact]
    public void Job29_ShareGrantsTip()
    {
        // Online, since the share records are read from the server log.
        using var game = Ch1(online: true);
        // After 0.4 s the share panel has slid to the origin. Sharing to QQ prints the share call
        // and its result, then hides the panel.
        game.Do("click Canvas/Share/ShareButton OnClickButtonShare\nwait 0.4");
        Assert.Equal("(0, 0, 0)", game.Show("Canvas/Share/SharePanel", "pos"));
        var shared = game.Do("click Canvas/Share/SharePanel/QQ share2qq\nwait 0.4");
        Assert.Contains("ShareSDK share to QQ", shared);
        Assert.Contains("share result :", shared);
        Assert.Equal("False", game.Show("Canvas/Share/SharePanel", "active"));
        game.Do("click Canvas/Share/ShareButton OnClickButtonShare\nclick Canvas/Share/SharePanel/WeChat share2wechat\nclick Canvas/Share/ShareButton OnClickButtonShare\nclick Canvas/Share/SharePanel/Moments share2wechatmoments\nclick Canvas/Share/ShareButton OnClickButtonShare\nclick Canvas/Share/SharePanel/QZone share2qqspace\nwait 0.2");
        // The four shares must be logged in click order: opstatus 501 for QQ, 503 for WeChat, 504
        // for Moments and 502 for QZone. (.|\n)* lets the pattern span log lines.
        game.Saw("\"optype\":500,\"opstatus\":501(.|\n)*\"optype\":500,\"opstatus\":503(.|\n)*\"opstatus\":504(.|\n)*\"opstatus\":502");
        // Once the shares are done, GetTip shows the tip line asserted next.
        game.Do("click Canvas/Share/GetTip SharedAndPermitShowOneTip");
        Assert.Equal("提示：钥匙能打开卧室的门。", game.Show("Canvas/Share/TipPanel/TipText"));
    }
}
