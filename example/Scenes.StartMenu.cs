/*
 * Builds the start menu scene: a camera with the update check, the login and phone-binding panels,
 * an exit confirmation, a feedback form, and an active loading panel with chapter buttons. Most
 * panels start hidden and are handed as fields to ClientStartup, MessageIndentify, InputButtonDeal
 * and FeedBack. The phone panel layout is built twice. The binding panel adds a choice box and a
 * back button, and the first-login panel adds a guest-login text instead.
 */
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void StartMenu()
    {
        var canvas = Go("Canvas");
        Add<CrashCatch>(Go("CrashCatch"));
        Add<GameTime>(Go("GameTime"));
        var camera = Go("Main Camera");
        Add<Camera>(camera);
        var updatePanel = Go("UpdatePanel", canvas, false);
        // UpdateCtrl sits on the camera, and its version text is a child of the hidden update
        // panel.
        Add<UpdateCtrl>(camera, ("updatepanel", updatePanel), ("versiontext", Txt("VersionText", updatePanel)));

        var offline = Go("Offline", canvas, false);
        Txt("Text", offline, "离线模式");
        var linkServer = Go("LinkServer", canvas, false);
        Add<LinkingImage>(Img("LinkingImage", linkServer).gameObject);
        var textPNumber = Txt("TextPNumber", canvas, "", false).gameObject;
        var buttonBind = Go("ButtonBind", canvas, false);
        var buttonChangeAccount = Go("ButtonChangeAccount", canvas);
        Go("QuitButton", canvas);
        var loginIdentify = Go("LoginIdentify", canvas, false);
        var bindPNumber = Go("BindPNumber", canvas, false);
        // ClientStartup receives the hidden offline, login, binding and linking panels, along with
        // the camera.
        Add<ClientStartup>(canvas, ("debugtext", Txt("DebugText", canvas)), ("offline", offline), ("loginIdentify", loginIdentify),
            ("bindPNumber", bindPNumber), ("textUuid", Txt("TextUuid", canvas)), ("textPNumber", textPNumber),
            ("buttonBind", buttonBind), ("camera", camera), ("linkServer", linkServer));

        // The phone panel, once for the first login and once for binding or switching account.
        foreach (var panel in new[] { loginIdentify, bindPNumber })
        {
            // The Button is added before RemainTime, so the countdown text is created as its
            // child.
            var butGetCode = Add<Button>(Go("ButGetCode", panel));
            // choice stays null for the first-login panel and unidentify stays null for the
            // binding panel, and Add stores those nulls as given.
            GameObject choice = null;
            Text unidentify = null;
            if (panel == bindPNumber)
            {
                choice = Go("Choice", panel, false);
                Go("Yes", choice);
                Go("No", choice);
                Go("Back", panel);
            }
            else unidentify = Txt("TextUnidentify", panel, "游客登录");
            Go("Commit", panel);
            // Each MessageIndentify receives both panels, so each can reach the other one.
            Add<MessageIndentify>(panel, ("identifyTip", Txt("IdentifyTip", panel)), ("choice", choice), ("bindPNumber", bindPNumber),
                ("loginIdentify", loginIdentify), ("phoneNumber", Field("PhoneNumber", panel)), ("identifyCode", Field("IdentifyCode", panel)),
                ("butGetCode", butGetCode), ("remainTime", Txt("RemainTime", butGetCode.gameObject, "获取验证码")), ("tips", Txt("Tips", panel)),
                ("textUnidentify", unidentify), ("textShowLog", Txt("TextShowLog", panel)), ("buttonChangeAccount", buttonChangeAccount));
        }

        var exit = Go("ExitWindow", canvas, false);
        Go("Yes", exit);
        Go("Cancel", exit);
        Add<InputButtonDeal>(canvas, ("exitwindow", exit));

        var feedback = Go("FeedBack", canvas, false);
        var others = Go("Others", feedback);
        var input = Field("InputField", others);
        // Seven feedback type toggles, named Type0 to Type6.
        var tgs = Enumerable.Range(0, 7).Select(i => Add<Toggle>(Go("Type" + i, others))).ToArray();
        Go("Upload", others);
        Go("GetPic", others);
        Go("ShowHelp", others);
        Go("Cancel", feedback);
        var help = Go("Help", feedback, false);
        Go("Close", help);
        // The screenshot goes to a RawImage, and the consent Toggle is passed apart from the seven
        // type toggles.
        Add<FeedBack>(feedback, ("inputtext", input.textComponent), ("warning", Txt("Warning", feedback, "请选择反馈类型", false)),
            ("successtip", Txt("SuccessTip", feedback, "提交成功", false).gameObject), ("others", others),
            ("wordstip", Txt("WordsTip", others).gameObject), ("inputfield", input.gameObject), ("phonenum", Field("PhoneNum", others).gameObject),
            ("ScreenShootPic", Add<RawImage>(Go("ScreenShootPic", others))), ("tg", Add<Toggle>(Go("Consent", others))), ("tgs", tgs),
            ("help", help), ("imtip", Txt("ImTip", others, "图片无法读取", false).gameObject));

        // In this scene the loading panel starts active and carries the Chapter1 and Chapter2
        // buttons, unlike the hidden, buttonless ones in the chapter scenes.
        LoadingPanel(true, "Chapter1", "Chapter2");
    }

    /// <summary>The loading screen, a root object of its own since it lives on through the load.</summary>
    static GameObject LoadingPanel(bool active, params string[] buttons)
    {
        // A null parent makes the panel a root object.
        var panel = Go("LoadingPanel", null, active);
        foreach (var b in buttons) Go(b, panel);
        // The slider child gets a Slider component, and VirtualizeLSP receives it together with
        // the Loading text.
        Add<VirtualizeLSP>(panel, ("loading", Txt("Loading", panel)), ("slider", Add<Slider>(Go("Slider", panel))));
        return panel;
    }
}
