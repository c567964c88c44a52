/*
 * Builds the second chapter's scene. It starts from the shared chapter frame with a dormitory, and
 * bathroom and road rooms that start hidden and link back to it through door items. Tools lying in
 * the rooms and the chapter's puzzles follow. For each puzzle, the panel and its parts are built
 * first, the controller script receives references to them, and a trigger object in a room points
 * at the panel. Some puzzle panels start hidden, the print machine's two products among them.
 */
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void Chapter2()
    {
        // Chapter 2 has no tutorial; ChapterBase returns a null Teaching object here, and it is
        // discarded.
        var canvas = ChapterBase(2, out _);
        // The mask stays hidden and is shared by every Grow call below.
        var mask = Img("Mask", canvas, false).gameObject;
        var dormitory = Go("dormitory", canvas);
        var bathroom = Go("bathroom", canvas, false);
        var road = Go("Road", canvas, false);
        // Each door Item gets the room it opens as extra and the room it stands in as thisScene.
        Add<Item>(Img("DoorToBathroom", dormitory, true, -600, 0).gameObject, ("extra", bathroom), ("thisScene", dormitory));
        Add<Item>(Img("DoorToRoad", dormitory, true, 600, 0).gameObject, ("extra", road), ("thisScene", dormitory));
        Add<Item>(Img("BackFromBathroom", bathroom, true, 600, 0).gameObject, ("extra", dormitory), ("thisScene", bathroom));
        Add<Item>(Img("BackFromRoad", road, true, -600, 0).gameObject, ("extra", dormitory), ("thisScene", road));
        Pickup("tool_studentcard", dormitory, 100, 300, "学生证");
        Pickup("tool_yuepu", dormitory, 200, 300, "乐谱");
        Pickup("tool_healthreport", dormitory, 300, 300, "体检报告");
        Pickup("tool_pump", bathroom, 100, 300, "皮搋子");

        // Book lock: seven tiles on the slots of the book's cover; slot 0 starts empty.
        var game = Go("LockBookGame", dormitory);
        var lb = Go("LB", game, false);
        Add<ClickGameTrigger>(Img("BookShelf", game, true, -300, 0).gameObject, ("gameName", "LockBook"), ("gameobj", lb));
        // slots holds eight positions, indexed 0 to 7, and ids gives the slot each tile starts on.
        // For example, Num1 uses slot 5 at (-50, -50) and Num7 uses slot 1 at (-100, 50).
        var slots = new[] { (0, 0), (-100, 50), (-50, 50), (0, 50), (-100, -50), (-50, -50), (50, -50), (50, 50) };
        var ids = new[] { 5, 6, 4, 3, 7, 2, 1 };
        // ids is zero-based, hence id - 1.
        var buttons = Enumerable.Range(1, 7).Select(id => Img("Num" + id, lb, true, slots[ids[id - 1]].Item1, slots[ids[id - 1]].Item2).gameObject).ToArray();
        Go("Reset", lb);
        Go("Back", lb);
        // ZeroPos is created at the default local position (0, 0), the same point as slot 0.
        Add<LockBookContoller>(game, ("LB", lb), ("lockBook", Img("LockBook", lb).gameObject), ("openBook", Img("OpenBook", lb).gameObject),
            ("buttons", buttons), ("zeroPos", Go("ZeroPos", lb)));

        // Binary lock: four switches, six lamps.
        var binary = Go("BinaryLock", canvas, false);
        // Pic makes sprites that carry only a name.
        Sprite Pic(string n) => new Sprite { name = n };
        var lamps = Enumerable.Range(1, 6).Select(i => Img("Lamp" + i, binary)).ToArray();
        // The switches are given Button components, so the controller receives them as buttons.
        var switches = Enumerable.Range(1, 4).Select(i => Add<Button>(Img("Switch" + i, binary).gameObject)).ToArray();
        Go("Reset", binary);
        Go("Return", binary);
        // Templates are hidden images whose sprites hold the on and off states for the lamps and
        // switches.
        Image Template(string n, string pic) { var i = Img(n, binary, false); i.sprite = Pic(pic); return i; }
        Add<BinaryLockController>(binary, ("lamps", lamps), ("switchs", switches), ("lampActive", Template("LampActive", "灯亮")),
            ("lampInactive", Template("LampInactive", "灯灭")), ("switchOn", Template("SwitchOn", "开")), ("switchOff", Template("SwitchOff", "关")));
        Add<ClickGameTrigger>(Img("BinaryLockTrigger", dormitory, true, -300, -200).gameObject, ("gameName", "BinaryLock"), ("gameobj", binary));
        // Both the guitar trigger and the music stand point at this panel, which grows in from the
        // music stand.
        var guitar = Panel("GuitarGame", canvas);
        Add<ClickGameTrigger>(Img("GuitarTrigger", dormitory, true, 0, -200).gameObject, ("gameName", "GuitarGame"), ("gameobj", guitar));
        Add<GameTrigger>(Grow(guitar, Img("MusicStand", dormitory, true, 200, -200).gameObject, mask), ("GameName", "GuitarGame"), ("game", guitar));

        // Print machine with its keypad and the two tools it prints.
        var print = Go("PrintMachine", canvas, false);
        var choose = Go("Choose", print);
        Go("Btn1", choose);
        Go("Btn2", choose);
        var keyboard = Go("Keyboard", print, false);
        // Nine digit slots at x -50 to 750, matching qhlock's maxlength of 9.
        var digits = Keypad(keyboard, 9, out var errortip);
        Go("ReturnLast", keyboard);
        var xwz = Pickup("tool_xwz", dormitory, 400, 300, "越野战");
        var byz = Pickup("tool_byz", dormitory, 500, 300, "编译战");
        // Both printed tools are built where they lie and then hidden, and printMachineControl
        // receives references to them.
        xwz.SetActive(false);
        byz.SetActive(false);
        Add<printMachineControl>(print, ("keyboard", keyboard), ("choose", choose), ("xwzbg", Img("xwzbg", print, false).gameObject),
            ("byzbg", Img("byzbg", print, false).gameObject), ("tool_xwz", xwz), ("tool_byz", byz));
        // succeedobj is the print machine panel itself.
        Add<qhlock>(keyboard, ("maxlength", 9), ("PassWords", digits), ("errortip", errortip), ("succeedobj", print));
        Add<Item>(Img("Printer", dormitory, true, 300, 0).gameObject, ("extra", print));

        // Power switch, computer (opens once the power is on) and phone.
        var power = Img("PowerSwitch", dormitory, true, -500, 200).gameObject;
        // PowerOff starts shown and PowerOn hidden. stateKeystr is the same string as the computer
        // desk's PicNameOfDetail.
        Add<CgState2>(power, ("state0Obj", Img("PowerOff", power).gameObject), ("state1Obj", Img("PowerOn", power, false).gameObject),
            ("stateKeystr", "dianzhacpt2"), ("yxnumber", 4));
        // Passing false to Panel leaves the computer panel without a CanvasGroup.
        var computer = Panel("Computer", canvas, false);
        var login = Go("LoginPart", computer);
        var input = Field("InputField", login);
        Go("Enter", login);
        // PCpassword reads the input field's text component, and the error text starts hidden.
        Add<PCpassword>(computer, ("txt", input.textComponent), ("desktop", Img("Desktop", computer, false).gameObject),
            ("inputerror", Txt("InputError", computer, "密码错误", false).gameObject), ("loginpart", login));
        Add<Item>(Grow(computer, Img("ComputerDesk", dormitory, true, 0, 0).gameObject, mask), ("PicNameOfDetail", "dianzhacpt2"), ("extra", computer));
        // ProgramCheck is a bare object with no image; its constraint lists Computer.
        Add<ConstrainsMys>(Go("ProgramCheck", dormitory), ("thisGame", "ProgramGame"), ("GamesNeedTrue", new[] { "Computer" }));
        Add<ClickGameTrigger>(Img("Phone", dormitory, true, 0, 200).gameObject, ("gameName", "PhoneLock"), ("gameobj", Panel("MobilePhone", canvas, false)));

        // Toilet, in the bathroom.
        var clean = Img("ToiletClean", bathroom, false, 0, 0).gameObject;
        // The clean toilet image sits hidden at the same spot as the toilet; DragTVASN takes
        // tool_pump and names it as the next object.
        Add<DragTVASN>(Img("Toilet", bathroom, true, 0, 0).gameObject, ("keytoolname", "tool_pump"), ("Uniquekey", "matongGame"), ("nextObj", clean), ("yxnumber", 5));

        // Road arrow, on the road.
        var roads = Go("Roads", road);
        // The left road starts shown and the right road hidden; the arrow receives the roads
        // object as its rctrl.
        Add<roadCtrl>(roads, ("leftroad", Img("LeftRoad", roads).gameObject), ("rightroad", Img("RightRoad", roads, false).gameObject));
        Add<jiantou>(Img("Arrow", road, true, 0, 100).gameObject, ("rctrl", roads));
    }
}
