/*
 * Builds the chapter choice scene, together with the helpers that the two chapter scenes share.
 * ChooseChapters lays out four lights and doors, a hidden questionnaire with two rows of five
 * stars, and a hidden loading panel. These go to FourDoorControl and StarsControl. ChapterBase
 * builds the frame common to both chapters. Pickup, Panel, Grow and Keypad are the shorthand the
 * chapter builders use for tools, closable panels, grow-in effects and code locks.
 */
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void ChooseChapters()
    {
        var canvas = Go("Canvas");
        var info = Go("info", Go("UI", canvas));
        Txt("infotext", info);
        // Fade adds the fade cover as a child of this canvas.
        Fade(canvas);
        // Light1 to Light4 are images under the canvas; FourDoorControl receives them as lights.
        var lights = Many("Light", 4, canvas);
        for (int i = 1; i <= 4; i++) Go("Door" + i, canvas);
        Go("ReturnStartMenu", canvas);
        var questionaire = Go("Questionaire", canvas, false);
        var others = Go("Others", questionaire);
        var input = Field("InputField", others);
        // Both star rows start hidden.
        var stars1 = Many("Star", 5, Go("Stars1", others), false);
        var stars2 = Many("Star", 5, Go("Stars2", others), false);
        // Gray1 to Gray10 are plain objects with no components.
        for (int i = 1; i <= 10; i++) Go("Gray" + i, others);
        Go("Upload", others);
        Go("Cancel", questionaire);
        Add<StarsControl>(questionaire, ("yellowstars1", stars1), ("yellowstars2", stars2), ("txt", input.textComponent),
            ("warning", Txt("Warning", questionaire, "请先完成评分", false)), ("successtip", Txt("SuccessTip", questionaire, "提交成功", false).gameObject),
            ("others", others), ("inputfield", input.gameObject), ("wordstip", Txt("WordsTip", others).gameObject));
        // The loading panel here is a hidden root object with no buttons.
        Add<FourDoorControl>(canvas, ("lights", lights), ("Questionaire", questionaire), ("loadPanel", LoadingPanel(false)),
            ("tip", Txt("Tip", canvas, "敬请期待", false).gameObject));
        Add<GameTime>(Go("GameTime"));
        Add<CrashCatch>(Go("CrashCatch"));
    }

    /// <summary>The full-screen cover that fades the scene in and out.</summary>
    static void Fade(GameObject canvas)
    {
        // The CanvasGroup is added before fadeinout, so it is already on the object when the
        // script is added.
        var fade = Img("Fade", canvas).gameObject;
        Add<CanvasGroup>(fade);
        Add<fadeinout>(fade);
    }

    /// <summary>
    /// What both chapters share: canvas with dialogue, menu, map and notice; the tool bag on the
    /// camera; sound, statistics, achievements and crash report.
    /// </summary>
    static GameObject ChapterBase(int chapter, out GameObject teaching)
    {
        var canvas = Go("Canvas");
        // The canvas gets a CanvasGroup and a Canvas on the object itself.
        Add<CanvasGroup>(canvas);
        Add<Canvas>(canvas);
        Add<checkscreen>(canvas);
        Add<ToolsInteract>(canvas);
        // The info object carries a CanvasGroup and a Text of its own, besides the infotext child.
        var info = Go("info", Go("UI", canvas));
        Add<CanvasGroup>(info);
        Add<Text>(info);
        Txt("infotext", info);
        var dialog = Img("Dialog", canvas, true, -150, -300).gameObject;
        // hasSecond is true only for chapter 1.
        Add<DialogControl>(canvas, ("txt", Txt("Text", dialog)), ("dialog", dialog), ("hasSecond", chapter == 1));
        var menu = Go("MenuPanel", canvas, true, 850, 0);
        Go("MenuButton", canvas);
        // Chapter 2's menu has a fourth button, PassTheGame.
        foreach (var b in chapter == 2 ? new[] { "Set", "ReturnStartMenu", "MapButton", "PassTheGame" } : new[] { "Set", "ReturnStartMenu", "MapButton" }) Go(b, menu);
        var map = Go("Map", canvas, false);
        Go("CloseMap", map);
        // scenenum is the chapter number, and the menu's loading panel is a hidden root object.
        Add<MenuControl>(canvas, ("scenenum", chapter), ("Menupanel", menu), ("loadingP", LoadingPanel(false)), ("map", map),
            ("person", Img("Person", map).gameObject));
        Fade(canvas);
        var zm = Go("ZMBoxDetail", canvas);
        Add<ItemDetails>(zm, ("parent", zm));

        // Teaching exists only in chapter 1; otherwise it is null, and that null is what every
        // tool slot receives.
        teaching = chapter == 1 ? Go("Teaching", canvas) : null;
        var bar = Go("ToolBar", canvas);
        Go("NextPage", bar);
        Go("LastPage", bar);
        // Three pages of five slots, named ToolSlot1 to ToolSlot15 by p * 5 + s + 1. For example,
        // page 2's third slot (p 1, s 2) is ToolSlot8 at x -400 + 200 * 2 = 0, y -480.
        for (int p = 0; p < 3; p++)
        {
            var page = Go("Page" + (p + 1), bar);
            for (int s = 0; s < 5; s++)
                Add<Tools>(Img("ToolSlot" + (p * 5 + s + 1), page, true, -400 + 200 * s, -480).gameObject, ("Teaching", teaching));
        }
        var camera = Go("Main Camera0");
        Add<Camera>(camera);
        // PageName starts at "1/3", matching the three pages.
        Add<ToolsBag>(camera, ("pageName", Txt("PageName", bar, "1/3")));
        Add<CameraSet>(camera);
        var detail = Go("ToolDetail", canvas);
        Add<ToolDetail>(detail, ("tdi", Img("DetailImage", detail).gameObject));

        var bgm = Go("BGM");
        // The BGM clip's name depends on the chapter, and Play is called as soon as the source is
        // added.
        Add<AudioSource>(bgm, ("clip", new AudioClip { name = chapter == 1 ? "童年" : "大学" })).Play();
        var music = Go("MusicControler");
        Add<AudioSource>(music);
        // Twenty-one effect clips, named effect0 to effect20.
        Add<MusicControl>(music, ("clips", Enumerable.Range(0, 21).Select(i => new AudioClip { name = "effect" + i }).ToArray()), ("bgmObject", bgm));
        var stats = Go("GameTime");
        Add<GameTime>(stats);
        Add<GameTimeController>(stats);
        Add<ChengjiuControl>(Go("Chengjiu"));
        Add<CrashCatch>(Go("CrashCatch"));
        return canvas;
    }

    /// <summary>A tool lying in a room; with parts, it makes the target tool once all parts are held.</summary>
    static GameObject Pickup(string name, GameObject room, float x, float y, string picture, int parts = 0, string target = null, string targetPicture = null, params string[] partNames)
    {
        // cnName and fileName use the same picture name under two folder prefixes. Unused part
        // slots get empty strings, and names after the fifth are ignored. With no target, the null
        // targetPicture adds nothing, so both target picture names are just the folder prefixes.
        var g = Img(name, room, true, x, y).gameObject;
        Add<ToolImage>(g, ("ti", g), ("cnName", "大图/" + picture), ("fileName", "工具/" + picture), ("numofexParts", parts),
            ("ToolsPart1", partNames.ElementAtOrDefault(0) ?? ""), ("ToolsPart2", partNames.ElementAtOrDefault(1) ?? ""),
            ("ToolsPart3", partNames.ElementAtOrDefault(2) ?? ""), ("ToolsPart4", partNames.ElementAtOrDefault(3) ?? ""),
            ("ToolsPart5", partNames.ElementAtOrDefault(4) ?? ""), ("ToolsTargetname", target ?? ""),
            ("ToolsTargetCnName", "大图/" + targetPicture), ("ToolsTargetPicname", "工具/" + targetPicture));
        return g;
    }

    /// <summary>A panel opened from an item, with a close button that stops its game's timer.</summary>
    static GameObject Panel(string name, GameObject canvas, bool group = true)
    {
        // A panel always starts hidden; group only decides whether it gets a CanvasGroup.
        var panel = Go(name, canvas, false);
        if (group) Add<CanvasGroup>(panel);
        // The Close child's ItemDetails has the panel as its parent and initTrue set.
        Add<ItemDetails>(Go("Close", panel), ("parent", panel), ("initTrue", true));
        return panel;
    }

    /// <summary>Lets the panel grow in from the object clicked to open it, behind the chapter's mask; returns that object.</summary>
    static GameObject Grow(GameObject panel, GameObject from, GameObject mask)
    {
        // Returning from lets a call sit inside an Add that puts the item on that object.
        Add<ScaleEffect>(panel, ("effectObject", panel), ("clickObject", from), ("MaskIm", mask));
        return from;
    }

    /// <summary>A keypad: digit slots, error tip, number buttons.</summary>
    static GameObject[] Keypad(GameObject panel, int digits, out GameObject errortip)
    {
        // Slot i sits at x -150 + 100 * i, y 200, so four slots span -50 to 250.
        var slots = Enumerable.Range(1, digits).Select(i => Img("Digit" + i, panel, true, -150 + 100 * i, 200).gameObject).ToArray();
        // The error tip starts hidden.
        errortip = Txt("ErrorTip", panel, "密码错误", false).gameObject;
        foreach (var b in new[] { "Enter", "Retry", "Return" }) Go(b, panel);
        return slots;
    }
}
