/*
 * Runs chapter 1 through a Game host. Each test builds a save with Ch1 and sends scripted commands
 * to Do: a click on an object's handler, a mouse move, or a wait in seconds. It then checks values
 * read back with Show, files with File, or log lines with Saw. Drag aims at offsets from the
 * centre of the default 1920 by 1080 screen, so its numbers line up with UI positions. Every test
 * disposes its game through using.
 */
using Xunit;

/// <summary>Jobs 15 to 19 and 24 to 28: chapter 1's scene, bag, dialogue, rooms, menu, records.</summary>
public class Chapter1Tests
{
    /// <summary>
    /// Builds a game whose start.txt and save1.sav come from the arguments, then runs the chapter 1
    /// script. In the save, gamefinished lists solved puzzles and toolsintoolbar lists bag entries,
    /// each a tool name and two resource paths ending in ";". The start text defaults to 1;1;0.7;1;
    /// and Job27 shows that its second and third fields set the BGM and MusicControler volumes.
    /// </summary>
    public static Game Ch1(string solved = "", string tools = "", bool online = false, string size = "", string start = "1;1;0.7;1;")
    {
        // Files are passed as name=content joined by "|", and the save's lines are separated by
        // the two characters backslash and n.
        var game = new Game($"start.txt={start}|save1.sav=;;1\\n0;\\ngamefinished;{solved}\\ntoolsintoolbar;{tools}\\nvanishedtools;", size, online: online);
        game.Do(Game.Chapter1);
        return game;
    }

    /// <summary>
    /// Bag entry for the puzzle tool, seeded so that it sits in slot 1.
    /// </summary>
    public const string PuzzleBox = "tool_puzzle,大图/拼图,工具/拼图;";

    /// <summary>
    /// Clicks the slot, moves the pointer to the screen centre plus (x, y) and waits 0.3 s; Drag(1,
    /// 600, 0) sends "mouse 1560 540".
    /// </summary>
    public static string Drag(int slot, float x, float y) => $"click ToolSlot{slot} OnClickButtonTools\nmouse {960 + x} {540 + y}\nwait 0.3";

    [Fact]
    public void Job15_ChapterSavesAndReloads()
    {
        using var game = Ch1();
        // The key dropped 600 px right of centre opens the bedroom door. The save must then list
        // DoorGame as finished, keep only the map in the bag and mark both picked-up tools as
        // vanished.
        game.Do($"click tool_key OnClickImage\nclick tool_map OnClickImage\n{Drag(1, 600, 0)}\nclick Canvas/MenuPanel/ReturnStartMenu OnClickButtonReturnStartMenu\nwait 2.5");
        Assert.Matches("gamefinished;.*DoorGame;\ntoolsintoolbar;tool_map,大图/地图,工具/地图;\nvanishedtools;.*tool_key;tool_map;$", game.File("save1.sav"));
        // Loading the chapter again from the file written above must restore the open door, the
        // hidden key and the map in slot 1.
        game.Do(Game.Chapter1);
        Assert.Equal("True", game.Show("Canvas/BedRoom/DoorOpen", "active"));
        Assert.Equal("False", game.Show("Canvas/BedRoom/tool_key", "active"));
        Assert.Equal("地图(Clone)", game.Show("ToolSlot1", "sprite"));
    }

    [Fact]
    public void Job15_ToolBagAcrossPagesAfterReload()
    {
        var tools = string.Concat(Enumerable.Range(1, 7).Select(i => $"tool_piece{i},大图/拼图块,工具/拼图块;"));
        using var game = Ch1(tools: tools);
        // Seven seeded pieces light slots up to 7 on Page2 while slot 8 stays hidden, so only
        // filled slots are active.
        Assert.Equal("2/3", game.Show("PageName"));
        Assert.Equal("True", game.Show("Canvas/ToolBar/Page2/ToolSlot7", "active"));
        Assert.Equal("False", game.Show("Canvas/ToolBar/Page2/ToolSlot8", "active"));
    }

    [Fact]
    public void Job16_ToolPastTheFifteenSlotsMovesUpWhenOneIsUsed()
    {
        // Sixteen entries (the key, fourteen pieces and the map), so the map is the one past the
        // fifteen slots.
        var tools = "tool_key,大图/钥匙,工具/钥匙;" + string.Concat(Enumerable.Range(1, 14).Select(i => $"tool_piece{i},大图/拼图块,工具/拼图块;")) + "tool_map,大图/地图,工具/地图;";
        using var game = Ch1(tools: tools);
        game.Do("click Canvas/MenuPanel/ReturnStartMenu OnClickButtonReturnStartMenu\nwait 2.5\n" + Game.Chapter1);
        // Using the key on the door frees a slot, and back on the previous page the map must have
        // moved up into slot 15.
        game.Do("click \"Main Camera0\" OnClickButtonNextToolsBagPage\n" + Drag(1, 600, 0) + "\nclick \"Main Camera0\" OnClickButtonLastToolsBagPage");
        Assert.Equal("False", game.Show("Canvas/BedRoom/DoorClosed", "active"));
        Assert.Equal("True", game.Show("ToolSlot15", "active"));
        Assert.Equal("地图(Clone)", game.Show("ToolSlot15", "sprite"));
    }

    [Fact]
    public void Job16_PickUpPagesDragAndDetail()
    {
        using var game = Ch1();
        game.Do("click tool_paper1 OnClickImage\nclick tool_key OnClickImage\nclick tool_paper2 OnClickImage");
        // Two pages picked up around the key give a single homework tool, so slot 2 holds it and
        // slot 3 stays empty.
        Assert.Equal(new[] { "钥匙(Clone)", "作业(Clone)" }, new[] { game.Show("ToolSlot1", "sprite"), game.Show("ToolSlot2", "sprite") });
        Assert.Equal("False", game.Show("ToolSlot3", "active"));
        Assert.Equal("effect5", game.Show("MusicControler", "clip"));
        // Paging wraps both ways: next from 3/3 gives 1/3 and last from 1/3 gives 3/3. The two
        // further "last" clicks bring it back to 1/3 before the drag.
        game.Do("click \"Main Camera0\" OnClickButtonNextToolsBagPage\nclick \"Main Camera0\" OnClickButtonNextToolsBagPage");
        Assert.Equal("3/3", game.Show("PageName"));
        game.Do("click \"Main Camera0\" OnClickButtonNextToolsBagPage");
        Assert.Equal("1/3", game.Show("PageName"));
        game.Do("click \"Main Camera0\" OnClickButtonLastToolsBagPage");
        Assert.Equal("3/3", game.Show("PageName"));
        game.Do("click \"Main Camera0\" OnClickButtonLastToolsBagPage\nclick \"Main Camera0\" OnClickButtonLastToolsBagPage");
        // A dragged slot follows the pointer as an offset from centre, (100, 100), and pointer up
        // sends it back to its home at (-400, -480).
        game.Do(Drag(1, 100, 100));
        Assert.Equal("(100, 100, 0)", game.Show("ToolSlot1", "pos"));
        game.Do("click ToolSlot1 OnPointerUpTools");
        Assert.Equal("(-400, -480, 0)", game.Show("ToolSlot1", "pos"));
        // A click plus pointer up without moving, then 0.4 s, opens the detail view of that slot's
        // tool.
        game.Do("click ToolSlot2 OnClickButtonTools\nclick ToolSlot2 OnPointerUpTools\nwait 0.4");
        Assert.Equal("作业(Clone)", game.Show("Canvas/ToolDetail/DetailImage", "sprite"));
        game.Do("click Canvas/ToolDetail OnClickImageToolsDetail");
        Assert.Equal("False", game.Show("Canvas/ToolDetail/DetailImage", "active"));
    }

    [Fact]
    public void Job16_FivePartsMakeOneTool()
    {
        using var game = Ch1(solved: "DoorGame;");
        // Three pieces in the bedroom and one in the living room fill slots 1 to 4.
        game.Do("click tool_piece1 OnClickImage\nclick tool_piece2 OnClickImage\nclick tool_piece3 OnClickImage\nclick DoorOpen OnClickItemChangeScene\nclick tool_piece6 OnClickImage");
        Assert.Equal("拼图块(Clone)", game.Show("ToolSlot4", "sprite"));
        game.Do("click tool_piece4 OnClickImage\nclick tool_piece5 OnClickImage\nclick tool_ggk OnClickImage");
        Assert.Equal("2/3", game.Show("PageName"));
        // Leaving the living room and coming back must not bring back the piece already picked up.
        game.Do("click DoorToBedRoom OnClickItemChangeScene\nclick DoorOpen OnClickItemChangeScene");
        Assert.Equal("False", game.Show("tool_piece6", "active"));
    }

    [Fact]
    public void Job17_DialogueLinesFollowUpAndPlace()
    {
        using var game = Ch1();
        // Each click on the dialog shows the follow-up line, and the click after the last line
        // closes it.
        game.Do("click Bed OnClickImageJustTip");
        Assert.Equal("床上乱糟糟的，枕头下面好像压着什么东西。", game.Show("Canvas/Dialog/Text"));
        game.Do("click Canvas/Dialog OnClickImageDialog");
        Assert.Equal("这张床上为什么会有个本子，我或许可以先看看上面写了什么。", game.Show("Canvas/Dialog/Text"));
        game.Do("click Canvas/Dialog OnClickImageDialog");
        Assert.Equal("False", game.Show("Canvas/Dialog", "active"));
        // PandaBox's first line places the dialog at (0, -300) and its next line moves it to
        // (-150, -300), so each line can carry its own position.
        game.Do("click PandaBox OnClickImageJustTip");
        Assert.Equal("(0, -300, 0)", game.Show("Canvas/Dialog", "pos"));
        game.Do("click Canvas/Dialog OnClickImageDialog");
        Assert.Equal("(-150, -300, 0)", game.Show("Canvas/Dialog", "pos"));
    }

    [Fact]
    public void Job18_RoomItemsDetailLockedPanelRoomsAndMap()
    {
        using var game = Ch1(solved: "DoorGame;");
        // While the detail effect runs Mask is shown; after 0.4 s the image has grown to about 1.2
        // and the mask is gone.
        game.Do("click Bed OnClickItemJSDG\nclick Canvas/DetailImage OnClickStartEffect");
        Assert.Equal("这是我小时候睡的床。", game.Show("Canvas/Dialog/Text"));
        Assert.Equal("True", game.Show("Canvas/Mask", "active"));
        game.Do("wait 0.4");
        Assert.StartsWith("(1.2", game.Show("Canvas/DetailImage", "scale"));
        Assert.Equal("False", game.Show("Canvas/Mask", "active"));
        // The desk is locked at this point, so it only gives a tip and DeskPanel stays hidden.
        game.Do("click Canvas/DetailImage OnClickItemDetailNoInteract\nclick Desk OnClickItemShowExtra");
        Assert.Equal("作业还没写完，妈妈不让我开抽屉。", game.Show("Canvas/Dialog/Text"));
        Assert.Equal("False", game.Show("Canvas/DeskPanel", "active"));
        game.Do("click Canvas/MenuPanel/MapButton ShowMap");
        // The map marker has a set position per room: (-90, -205) in the bedroom and (179, 64) in
        // the living room.
        Assert.Equal("(-90, -205, 0)", game.Show("Canvas/Map/Person", "pos"));
        game.Do("click Canvas/Map/CloseMap CloseMap\nclick DoorOpen OnClickItemChangeScene");
        Assert.Equal("True", game.Show("Canvas/LivingRoom", "active"));
        Assert.Equal("False", game.Show("Canvas/BedRoom", "active"));
        // The fade has partly run just after the room change; 0.8399999 is how this float value
        // prints, so the string must match exactly.
        Assert.Equal("0.8399999", game.Show("Canvas/Fade", "alpha"));
        game.Do("click Canvas/MenuPanel/MapButton ShowMap");
        Assert.Equal("(179, 64, 0)", game.Show("Canvas/Map/Person", "pos"));
    }

    [Fact]
    public void Job19_ToolOnTargetPuzzles()
    {
        using var game = Ch1();
        // A drop offset of y 100.5 leaves the door closed while 99 opens it, so the hit limit lies
        // between those two offsets.
        game.Do("click tool_key OnClickImage\nclick tool_map OnClickImage\n" + Drag(1, 600, 100.5f));
        Assert.Equal("True", game.Show("Canvas/BedRoom/DoorClosed", "active"));
        // Pointer up first sends the slot home before the second try.
        game.Do("click ToolSlot1 OnPointerUpTools\n" + Drag(1, 600, 99));
        Assert.Equal("False", game.Show("Canvas/BedRoom/DoorClosed", "active"));
        Assert.Equal("False", game.Show("Canvas/BedRoom/Bottle", "active"));
        game.Do("click DoorOpen OnClickItemChangeScene\nclick TreasureBox OnClickStartGame");
        Assert.Equal("True", game.Show("Canvas/LockGame1", "active"));
        Assert.Equal("一个上了锁的宝箱，盖子上的图案被打乱了。", game.Show("Canvas/Dialog/Text"));
        game.Do("click Canvas/LockGame1 OnClickReturnBack\nclick GameBoy OnClickCheckForTools");
        Assert.Equal("一台游戏机，要插上卡带才能玩。", game.Show("Canvas/Dialog/Text"));
        // The cartridge lands in slot 2; with it chosen, GameBoy starts its game, which hides the
        // canvas (alpha 0).
        game.Do("click tool_gamepad OnClickImage\nclick ToolSlot2 OnClickButtonTools\nclick GameBoy OnClickCheckForTools");
        Assert.Equal("0", game.Show("Canvas", "alpha"));
    }

    [Fact]
    public void Job19_PuzzleToolNearTableLoadsBlockGame()
    {
        using var game = Ch1(solved: "DoorGame;", tools: PuzzleBox);
        // With the puzzle tool in slot 1, a drop at (89, 10) misses the table and the canvas stays
        // shown. A drop at (80, 10) starts the block game.
        game.Do("click DoorOpen OnClickItemChangeScene\n" + Drag(1, 89, 10));
        Assert.Equal("1", game.Show("Canvas", "alpha"));
        game.Do(Drag(1, 80, 10));
        Assert.Equal("0", game.Show("Canvas", "alpha"));
        Assert.Equal("True", game.Show("BlockControl", "active"));
    }

    [Fact]
    public void Job24_MenuSlidesAndReturnCountsChapterTime()
    {
        using var game = Ch1();
        // The menu slides out to x 450 in 0.3 s, and the settings button pushes it on to 850.
        game.Do("click Canvas/MenuButton OnClickButtonMenu\nwait 0.3");
        Assert.Equal("(450, 0, 0)", game.Show("Canvas/MenuPanel", "pos"));
        game.Do("click Canvas/MenuPanel/Set OnClickButtonSet\nwait 0.3");
        Assert.Equal("(850, 0, 0)", game.Show("Canvas/MenuPanel", "pos"));
        game.Do("wait 1\nclick Canvas/MenuPanel/ReturnStartMenu OnClickButtonReturnStartMenu");
        Assert.True(float.Parse(System.Text.RegularExpressions.Regex.Match(game.File("achievements.ini"), "chtime=(.*)").Groups[1].Value) > 3);
        Assert.Equal("True", game.Show("LoadingPanel", "active"));
    }

    [Fact]
    public void Job25_HundredPointsNotice()
    {
        using var game = Ch1(tools: "tool_homework,大图/作业,工具/作业;");
        // The homework dropped at offset (0, -100) goes into the schoolbag, which hides it and
        // shows the hundred-points notice at full alpha.
        game.Do(Drag(1, 0, -100));
        Assert.Equal("False", game.Show("Canvas/BedRoom/Schoolbag", "active"));
        var shown = game.Do("show Canvas/UI/info");
        Assert.Contains("alpha=1", shown);
        Assert.Contains("恭喜您达成一百分成就！", shown);
    }

    [Fact]
    public void Job26_StatisticsReachServerOnQuit()
    {
        using var game = Ch1(solved: "LockTresure;", online: true);
        // The stopwatch measures real time up to the panel's close; the stored duration must lie
        // between the 0.2 s wait and that time.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        game.Do("click PandaBox OnClickItemShowExtraG\nwait 0.2\nclick Canvas/PandaGame/Close OnClickItemDetailBPD");
        double closed = clock.Elapsed.TotalSeconds;
        game.Do("click Canvas/MenuPanel/ReturnStartMenu OnClickButtonReturnStartMenu\nwait 2.5\nclick Canvas/QuitButton OnClickQuit");
        // End finishes the run before Saw searches the log for the stored record; group 1 captures
        // the duration of game code 4.
        game.End();
        var panda = game.Saw("stored dep/game: .*\"gamecode\":3,\"gamestatus\":true.*\"gamecode\":4,\"gamestatus\":false,\"clicks\":1,\"temptime\":[^,]*,\"duration\":([\\d.]+)");
        Assert.InRange(double.Parse(panda.Groups[1].Value), 0.2, closed);
    }

    [Fact]
    public void Job27_SoundVolumesAndMusicForMiniGame()
    {
        using var game = Ch1(start: "1;0.5;0.3;1;", tools: PuzzleBox, solved: "DoorGame;");
        Assert.Equal("0.3", game.Show("MusicControler", "volume"));
        Assert.Equal("0.5", game.Show("BGM", "volume"));
        // Starting the block game stops BGM; returning and waiting 0.1 s restarts it and shows the
        // canvas again.
        game.Do("click DoorOpen OnClickItemChangeScene\n" + Drag(1, 0, 0));
        Assert.Equal("False", game.Show("BGM", "playing"));
        game.Do("click BlockControl/Return OnClickReturn\nwait 0.1");
        Assert.Equal("True", game.Show("BGM", "playing"));
        Assert.Equal("1", game.Show("Canvas", "alpha"));
    }

    [Fact]
    public void Job28_ScreenScaleCameraAndSpinner()
    {
        using var game = Ch1(size: "1280 1024", tools: PuzzleBox, solved: "DoorGame;");
        // 1280 / 1920 = 0.6667, so the canvas scales by width and not by 1024 / 1080 = 0.948.
        Assert.StartsWith("0.666", game.Show("Canvas", "scaleFactor"));
        Assert.Equal("True", game.Show("\"Main Camera0\"", "orthographic"));
        // 640 512 is the centre of this 1280 by 1024 screen; Drag is not used because it assumes
        // 1920 by 1080.
        game.Do("click DoorOpen OnClickItemChangeScene\nclick ToolSlot1 OnClickButtonTools\nmouse 640 512\nwait 0.3");
        // Takes the z angle of the spinner's rotation after 0.3 s.
        var spin = float.Parse(game.Show("LoadingImage", "rot").Trim('(', ')').Split(',')[2]);
        Assert.InRange(spin, 180, 360);
        // The second move of 10 px gives Mouse X = 1 and Mouse Y = 0 for the next frame, by the
        // 0.1 per pixel rule in Input.MoveMouse.
        game.Do("mouse 700 320\nmouse 710 320");
        Assert.Equal("(46.08, 35, 0)", game.Show("PintuCamera", "rot"));
    }
}
