/*
 * Reaches the chapter-select screen through chapter 1's electronic lock, then checks its door
 * lights, door clicks, the loading screen's progress and the questionnaire upload. Select writes a
 * chapter 1 save in one of two states and types the lock code. A test can therefore either return
 * to the select screen from an already solved lock or finish chapter 1 there and then.
 */
using Xunit;

/// <summary>Jobs 12 to 14: chapter select, loading screen, questionnaire.</summary>
public class ChapterSelectTests
{
    /// <summary>
    /// Four digit presses and Enter on the electronic lock. PuzzleTests shows the same digits
    /// refused while the scratch card is not in use.
    /// </summary>
    const string Code = "click Canvas/ElLock OnClickButtonNumber2\nclick Canvas/ElLock OnClickButtonNumber5\nclick Canvas/ElLock OnClickButtonNumber8\nclick Canvas/ElLock OnClickButtonNumber0\nclick Canvas/ElLock OnClickButtonEnter";

    /// <summary>
    /// Reaches the chapter select as a player does: through the electronic lock of chapter 1,
    /// already solved (it just returns) or solved now with the scratch card (chapter + 1).
    /// </summary>
    public static Game Select(int chapter, bool solveNow = false, bool online = false)
    {
        // Solving now needs the scratch card in the toolbar and ELock absent from the solved list.
        // The other save already lists ELock and has an empty toolbar.
        string save = solveNow ? "gamefinished;DoorGame;\\ntoolsintoolbar;tool_ggk,大图/刮刮卡,工具/刮刮卡;" : "gamefinished;DoorGame;ELock;\\ntoolsintoolbar;";
        var game = new Game($"start.txt={chapter};1;0.7;1;|save1.sav=;;1\\n0;\\n{save}\\nvanishedtools;", online: online);
        // The 0.1 s wait lets the lock's result take effect before the caller checks the screen.
        game.Do($"{Game.Chapter1}\nclick DoorOpen OnClickItemChangeScene\nclick SafeBox OnClickItemShowExtra\n{Code}\nwait 0.1");
        return game;
    }

    [Fact]
    public void Job12_LightsFollowChapterAndHover()
    {
        using var game = Select(2);
        // At chapter 2, lights 1 and 2 are on and lights 3 and 4 are off.
        Assert.Equal(new[] { "True", "True", "False", "False" }, Enumerable.Range(1, 4).Select(i => game.Show("Canvas/Light" + i, "active")));
        // Hovering over Door3 lights Light3, and leaving it turns the light off again.
        game.Do("click Canvas/Door3 OnPointerEnterDoor3");
        Assert.Equal("True", game.Show("Canvas/Light3", "active"));
        // Clicking Door3 at chapter 2 shows no Tip. The fade reads 0.2799998 right after, then 0
        // and not blocking 0.5 s later, and start.txt is unchanged.
        game.Do("click Canvas/Door3 OnPointerExitDoor3\nclick Canvas/Door3 OnClickDoor3");
        Assert.Equal("False", game.Show("Canvas/Light3", "active"));
        Assert.Equal("False", game.Show("Canvas/Tip", "active"));
        Assert.Equal("0.2799998", game.Show("Canvas/Fade", "alpha"));
        game.Do("wait 0.5");
        Assert.Equal("0", game.Show("Canvas/Fade", "alpha"));
        Assert.Equal("False", game.Show("Canvas/Fade", "blocks"));
        Assert.Equal("2;1;0.7;1;", game.File("start.txt"));
        game.Do("click Canvas/ReturnStartMenu OnClickReturnStartMenu");
        Assert.Equal("True", game.Show("Canvas/QuitButton", "active"));
    }

    [Fact]
    public void Job12_DoorsOpenByChapter()
    {
        // At chapter 3, Light4 stays off and Door4 does nothing, while Door3 shows Tip. Door2
        // loads the dormitory after the 2.5 s loading screen.
        using var game = Select(3);
        Assert.Equal("False", game.Show("Canvas/Light4", "active"));
        game.Do("click Canvas/Door4 OnClickDoor4");
        Assert.Equal("False", game.Show("Canvas/Tip", "active"));
        game.Do("click Canvas/Door3 OnClickDoor3");
        Assert.Equal("True", game.Show("Canvas/Tip", "active"));
        game.Do("click Canvas/Door2 OnClickDoor2\nwait 2.5");
        Assert.Equal("True", game.Show("Canvas/dormitory", "active"));
        Assert.Equal("False", game.Show("LoadingPanel", "active"));
    }

    [Fact]
    public void Job12_ChapterEndShowsNoticeThenDoorOneReturnsToChapter()
    {
        // Finishing chapter 1 here shows the childhood notice but no questionnaire. The notice is
        // hidden by 1.5 s, and Door1 leads back to the bedroom.
        using var game = Select(1, solveNow: true);
        Assert.Equal(" 恭喜您达成童年成就！", game.Show("Canvas/UI/info/infotext"));
        Assert.Equal("False", game.Show("Canvas/Questionaire", "active"));
        game.Do("wait 1.5");
        Assert.Equal("False", game.Show("Canvas/UI/info", "active"));
        game.Do("click Canvas/Door1 OnClickDoor1\nwait 2.5");
        Assert.Equal("True", game.Show("Canvas/BedRoom", "active"));
    }

    [Fact]
    public void Job13_LoadingScreenCountsToHundredThenGoes()
    {
        using var game = new Game();
        // Starts from the bare start menu. 0.08 s after chapter 1 is chosen, the loading text
        // reads "05% " with the slider at 0.05.
        var shown = game.Do("wait 0.2\nclick LoadingPanel/Chapter1 OnClickStartChangeScene2Cpt1\nwait 0.08\nshow LoadingPanel/Loading\nshow LoadingPanel/Slider");
        Assert.Contains("text=\"05% \"", shown);
        Assert.Contains("value=0.05", shown);
        // At 1.88 s in total the text is "97% ", and 0.2 s later the bedroom is shown and the
        // panel gone. Returning to the menu shows the same panel again for 2.5 s.
        game.Do("wait 1.8");
        Assert.Equal("97% ", game.Show("LoadingPanel/Loading"));
        game.Do("wait 0.2");
        Assert.Equal("True", game.Show("Canvas/BedRoom", "active"));
        Assert.Equal("False", game.Show("LoadingPanel", "active"));
        game.Do("wait 0.1\nclick Canvas/MenuPanel/ReturnStartMenu OnClickButtonReturnStartMenu");
        Assert.Equal("True", game.Show("LoadingPanel", "active"));
        game.Do("wait 2.5");
        Assert.Equal("True", game.Show("Canvas/QuitButton", "active"));
    }

    [Fact]
    public void Job14_QuestionnaireNeedsBothRowsThenUploads()
    {
        // Finishing at chapter 2 opens the questionnaire. The game runs online so that the upload
        // reaches the server.
        using var game = Select(2, solveNow: true, online: true);
        Assert.Equal("True", game.Show("Canvas/Questionaire", "active"));
        // Upload with only the first row chosen brings up Warning. Gray3 lights the first three
        // stars of row one.
        game.Do("click Canvas/Questionaire/Others/Upload UpLoad\nclick Canvas/Questionaire/Others/Gray3 OnClickgray3");
        Assert.Equal("True", game.Show("Canvas/Questionaire/Warning", "active"));
        Assert.Equal(new[] { "True", "True", "True", "False", "False" }, Enumerable.Range(1, 5).Select(i => game.Show("Stars1/Star" + i, "active")));
        // Gray7 lights two of the second row's three stars and clears Warning once both rows are
        // set.
        game.Do("click Canvas/Questionaire/Others/Gray7 OnClickgray7\ntype Canvas/Questionaire/Others/InputField 好玩");
        Assert.Equal("False", game.Show("Canvas/Questionaire/Warning", "active"));
        Assert.Equal(new[] { "True", "True", "False" }, Enumerable.Range(1, 3).Select(i => game.Show("Stars2/Star" + i, "active")));
        game.Do("click Canvas/Questionaire/Others/Upload UpLoad\nwait 0.2");
        Assert.Equal("True", game.Show("Canvas/Questionaire/SuccessTip", "active"));
        // The stored record holds the two ratings as 3.0 and 2.0 along with the typed suggestion.
        game.Saw("stored qstnaire: .*\"gamestars\":3.0,\"gamediffculties\":2.0,\"suggesstionsdetails\":\"好玩\"");
        game.Do("click Canvas/Questionaire/Cancel OnClickCancel");
        Assert.Equal("False", game.Show("Canvas/Questionaire", "active"));
    }
}
