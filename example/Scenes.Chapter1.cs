/*
 * Builds the first chapter's scene and the block puzzle scene that its puzzle table names.
 * Chapter1 starts from the shared chapter frame and adds two rooms, with only the bedroom active.
 * It then adds tools lying in the rooms, items that open detail pictures or panels, tool-on-target
 * puzzles, a treasure tile puzzle, a keypad lock, tutorial pieces and the share panels. Each
 * target object is created before the script that is given a reference to it.
 */
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;

static partial class Scenes
{
    static void Chapter1()
    {
        // For chapter 1, ChapterBase also returns the Teaching object, which the tool slots and
        // the tutorial below both use.
        var canvas = ChapterBase(1, out var teaching);
        var bedroom = Go("BedRoom", canvas);
        var livingroom = Go("LivingRoom", canvas, false);

        // Detail picture that grows in from the item clicked.
        var detail = Img("DetailImage", canvas, false).gameObject;
        // The detail picture gets a CanvasGroup and an ItemDetails whose parent is itself. The
        // ScaleEffect added to it also receives the hidden mask.
        Add<CanvasGroup>(detail);
        Add<ItemDetails>(detail, ("parent", detail));
        var mask = Img("Mask", canvas, false).gameObject;
        Add<ScaleEffect>(detail, ("effectObject", detail), ("MaskIm", mask));
        // The bed only shows the detail picture, while the desk's Item gets DeskPanel as its
        // extra.
        Add<Item>(Img("Bed", bedroom, true, -300, 0).gameObject, ("PicNameOfDetail", "大图/床"), ("ImageJustShowDetail", detail));
        Add<Item>(Img("Desk", bedroom, true, 300, 0).gameObject, ("PicNameOfDetail", "HomeWork"), ("extra", Panel("DeskPanel", canvas)));
        var panda = Panel("PandaGame", canvas);
        // Grow puts the ScaleEffect on the panda panel and returns the box image, so the Item here
        // lands on the box with the panel as its extra.
        Add<Item>(Grow(panda, Img("PandaBox", bedroom, true, -300, 250).gameObject, mask), ("extra", panda), ("adjustdialogposx", true));

        Pickup("tool_key", bedroom, 100, 300, "钥匙");
        Pickup("tool_map", bedroom, 200, 300, "地图");
        Pickup("tool_paper1", bedroom, 300, 300, "作业上");
        // The second homework half holds the recipe: one extra part, tool_paper1, which together
        // with it makes tool_homework.
        Pickup("tool_paper2", bedroom, 400, 300, "作业下", 1, "tool_homework", "作业", "tool_paper1");
        // Pieces 1 to 3 lie in the bedroom at x -500, -400 and -300. Pieces 4 and 5 lie in the
        // living room at x -200 and -100. All five are the listed parts of piece 6, which makes
        // tool_puzzle.
        for (int i = 1; i <= 3; i++) Pickup("tool_piece" + i, bedroom, -600 + 100 * i, 350, "拼图块");
        for (int i = 4; i <= 5; i++) Pickup("tool_piece" + i, livingroom, -600 + 100 * i, 350, "拼图块");
        Pickup("tool_piece6", livingroom, 100, 350, "拼图块", 5, "tool_puzzle", "拼图", "tool_piece1", "tool_piece2", "tool_piece3", "tool_piece4", "tool_piece5");
        Pickup("tool_ggk", livingroom, 200, 350, "刮刮卡");
        Pickup("tool_gamepad", livingroom, 300, 350, "游戏机");

        // Tool-on-target puzzles.
        var schoolbag = Img("Schoolbag", bedroom, true, 0, -100).gameObject;
        // The schoolbag's Mystery takes tool_homework and registers the HomeWork game; it names no
        // next object.
        Add<Mystery>(schoolbag, ("keyToolname", "tool_homework"), ("mysterySelf", schoolbag), ("GameName", "HomeWork"));
        var doorOpen = Img("DoorOpen", bedroom, true, 600, 0).gameObject;
        Add<Item>(doorOpen, ("extra", livingroom), ("thisScene", bedroom));
        var doorClosed = Img("DoorClosed", bedroom, true, 600, 0).gameObject;
        // The closed door covers the open door at the same spot (600, 0). Its Mystery takes
        // tool_key, registers DoorGame, and names DoorOpen as the object that comes next.
        Add<Mystery>(doorClosed, ("keyToolname", "tool_key"), ("mysterySelf", doorClosed), ("mysteryNext", doorOpen), ("GameName", "DoorGame"), ("yxmusicNumber", 2));
        // The bottle's ConstrainsMys registers BottelGame and lists DoorGame among the games it
        // needs.
        Add<ConstrainsMys>(Img("Bottle", bedroom, true, -500, -100).gameObject, ("thisGame", "BottelGame"), ("GamesNeedTrue", new[] { "DoorGame" }));
        Add<Item>(Img("DoorToBedRoom", livingroom, true, -600, 0).gameObject, ("extra", bedroom), ("thisScene", livingroom));
        // Build has no case for sceneNinjiaGame, so the scene this trigger names would load with
        // no objects.
        Add<GameTrigger>(Img("GameBoy", livingroom, true, 300, 0).gameObject, ("unlockGameTriggerName", "tool_gamepad"), ("GameName", "NinjiaGame"),
            ("GameSceneName", "sceneNinjiaGame"));
        // scenePintu is built by Pintu below; thisNeedVanish is set to false explicitly.
        Add<sceneGameTrigger>(Img("PuzzleTable", livingroom, true, 0, 0).gameObject, ("toolneededName", "tool_puzzle"), ("gameFinishedName", "Pintu"),
            ("sceneName", "scenePintu"), ("thisNeedVanish", false));

        // Treasure puzzle: 25 tiles, the nine keyed ones come back in order after two turns.
        var treasure = Go("LockGame1", canvas, false);
        // Maps tile number to key number, so tile 17 gets tag key1, tile 2 gets key2, and tile 18
        // gets key9. The sixteen tiles not listed are Untagged.
        var keys = new Dictionary<int, int> { [2] = 2, [3] = 4, [4] = 8, [7] = 3, [8] = 7, [14] = 6, [17] = 1, [18] = 9, [21] = 5 };
        // Tiles are named AN (1) to AN (25), with the number in parentheses.
        for (int i = 1; i <= 25; i++) Img($"AN ({i})", treasure).gameObject.tag = keys.TryGetValue(i, out var k) ? "key" + k : "Untagged";
        Go("Return", treasure);
        Add<LockGame1>(treasure, ("cs", Img("CS", treasure, false).gameObject));
        Add<ClickGameTrigger>(Img("TreasureBox", livingroom, true, -300, -200).gameObject, ("gameName", "LockTresure"), ("gameobj", treasure));

        // Electronic lock that ends the chapter.
        var ellock = Go("ElLock", canvas, false);
        // Four digit slots at x -50, 50, 150 and 250; ElLock receives them together with the
        // four-character key.
        var digits = Keypad(ellock, 4, out var errortip);
        Add<ElLock>(ellock, ("key", "2580"), ("PassWords", digits), ("errortip", errortip));
        Add<Item>(Img("SafeBox", livingroom, true, 300, -200).gameObject, ("extra", ellock));

        // Tutorial.
        var teachBox = Img("TeachDialogBox", teaching, false).gameObject;
        // The dialog box starts hidden, and its Text child is handed to TeachDialog.
        Add<TeachDialog>(teaching, ("dialog", teachBox), ("txt", Txt("Text", teachBox)));
        // The finger drag starts at (-400, -480), where ChapterBase places the first tool slot,
        // and ends at (600, 0), where the closed door stands.
        Add<TeachingController>(teaching, ("FingerClick", Img("FingerClick", teaching).gameObject), ("doorclosed", doorClosed),
            ("maskUI", Img("MaskUI", teaching).gameObject), ("maskDesk", Img("MaskDesk", teaching).gameObject), ("finger", Img("Finger", teaching).gameObject),
            ("fingerDragBeginPos", new Vector3(-400, -480)), ("fingerDragEndPos", new Vector3(600, 0)), ("dragSpeed", 500f), ("isDrag", true),
            ("fingerPos", new[] { new Vector3(-400, -380), new Vector3(300, 100), new Vector3(300, 0), new Vector3(0, 0) }));
        // SpotLight is a root object outside the canvas, at (0, 300).
        var spot = Go("SpotLight", null, true, 0, 300);
        Add<Light>(spot);

        // Share for a tip.
        var share = Go("Share", canvas);
        Go("ShareButton", share);
        Go("GetTip", share);
        // The share panel starts hidden and offset to x -1200.
        var sharePanel = Go("SharePanel", share, false, -1200, 0);
        foreach (var b in new[] { "QQ", "QZone", "WeChat", "Moments" }) Go(b, sharePanel);
        var tipPanel = Go("TipPanel", share, false);
        Add<tipctrls>(tipPanel, ("tiptext", Txt("TipText", tipPanel)));
        Add<sharepanelCtrl>(sharePanel);
        Add<ShareSDK>(share);
        Add<ShareBtl>(share, ("tippanel", tipPanel), ("sharepanel", sharePanel), ("shareensurepanel", Go("ShareEnsurePanel", share, false)));
    }

    static void Pintu()
    {
        var control = Go("BlockControl");
        // Six colours at 0.6 intensity, one for each block.
        var colors = new[] { new Color(.6f, 0, 0), new Color(0, .6f, 0), new Color(0, 0, .6f), new Color(.6f, .6f, 0), new Color(0, .6f, .6f), new Color(.6f, 0, .6f) };
        var blocks = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            blocks[i] = Go("Block" + (i + 1));
            // Blocks are world objects, spaced 2 units apart along x from -5 to 5, at height 1.5
            // and z -4.
            blocks[i].transform.position = new Vector3(-5 + 2 * i, 1.5f, -4);
            // Each BlockS gets its own Material, named like its block.
            Add<BlockS>(blocks[i], ("thismaterial", new Material { name = "Block" + (i + 1), color = colors[i] }));
        }
        Add<BlockControl>(control, ("blocks", blocks));
        var cd = Go("CD");
        Go("Plane");
        var camera = Go("PintuCamera");
        Add<Camera>(camera);
        // The camera's MouseOrbitDemo targets the CD object's transform.
        Add<MouseOrbitDemo>(camera, ("target", cd.transform));
        Add<LinkingImage>(Img("LoadingImage", null).gameObject);
        // Return is placed under BlockControl, not at the root.
        Go("Return", control);
    }
}
