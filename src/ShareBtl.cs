/*
 * Opens a share panel and sends fixed webpage content through ShareSDK to QQ, QZone, WeChat or
 * WeChat Moments. Awake binds the SDK callbacks on the ShareSDK component of the same GameObject,
 * so that component must be there before any share button fires. Each share method refills the
 * shared ShareContent field, issues the request, starts the panel's back animation and reports an
 * opcode through Client.Client. The result handlers only log the outcome.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;
using UnityEngine.SceneManagement;

public class ShareBtl : MonoBehaviour
{

    public GameObject tippanel;
    public GameObject sharepanel;
    private ShareSDK ssdk;
    public GameObject shareensurepanel;

    /// <summary>
    /// One instance is reused by every share method, and nothing here clears it between calls.
    /// Fields a method does not set keep whatever an earlier call left on them.
    /// </summary>
    private ShareContent content = new ShareContent();
    private string res = "";
    void Awake()
    {
        // The handlers are bound here, before any share call can run. If this object has no
        // ShareSDK component, ssdk is null and these assignments throw.
        ssdk = this.GetComponent<ShareSDK>();
        ssdk.shareHandler = ShareResultHandler;
        ssdk.authHandler = AuthResultHandler;
        ssdk.showUserHandler = GetUserInfoResultHandler;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Opens the share panel, starts its move-in animation, and hides the confirmation panel when
    /// one is assigned.
    /// </summary>
    public void OnClickButtonShare()
    {
        sharepanel.SetActive(true);
        sharepanel.GetComponent<sharepanelCtrl>().OnClickStartMove();
        if (shareensurepanel != null)
        {
            shareensurepanel.SetActive(false);
        }
    }

    public void share2qq()
    {
        content.SetText("在梦境深处，回溯丢失的一生。");
        content.SetTitle("人生溯游");
        content.SetTitleUrl("http://btl.dalnelix.cn/btl.html");
        content.SetImageUrl("http://btl.dalnelix.cn/icon.png");
        content.SetSiteUrl("http://btl.dalnelix.cn/icon.png");//qqzone分享链接
        content.SetSite("http://btl.dalnelix.cn/icon.png");
        content.SetContentType(ContentType.Webpage);
        // Sends directly, without the SDK's editor UI.
        ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.QQ, content);

        sharepanel.GetComponent<sharepanelCtrl>().OnClickStartBack();
        // The opcode is reported right after the request is issued, before ShareResultHandler has
        // any result.
        Client.Client.share(Client.Client.OPCODE.SH_QQ);

    }

    public void share2qqspace()
    {
        content.SetText("在梦境深处，回溯丢失的一生。");
        content.SetTitle("人生溯游");
        content.SetTitleUrl("http://btl.dalnelix.cn/btl.html");
        content.SetImageUrl("http://btl.dalnelix.cn/icon.png");
        content.SetSite("http://btl.dalnelix.cn/icon.png");//qqzone分享返回应用时用到
        content.SetSiteUrl("http://btl.dalnelix.cn/icon.png");//qqzone分享链接
        content.SetContentType(ContentType.Webpage);
        ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.QZone, content);
        sharepanel.GetComponent<sharepanelCtrl>().OnClickStartBack();
        Client.Client.share(Client.Client.OPCODE.SH_QQZONE);

    }

    public void share2wechat()
    {
        content.SetText("在梦境深处，回溯丢失的一生。");
        content.SetTitle("人生溯游");
        content.SetUrl("http://btl.dalnelix.cn/btl.html");
        content.SetImageUrl("http://btl.dalnelix.cn/icon.png");
        content.SetShareType(ContentType.Webpage);
        // Unlike the other three targets, WeChat friends goes through the SDK's share editor
        // instead of a direct share.
        ssdk.ShowShareContentEditor(cn.sharesdk.unity3d.PlatformType.WeChat, content);

        sharepanel.GetComponent<sharepanelCtrl>().OnClickStartBack();
        Client.Client.share(Client.Client.OPCODE.SH_WECHAT);

    }

    public void share2wechatmoments()
    {
        content.SetText("在梦境深处，回溯丢失的一生。");
        content.SetTitle("人生溯游");
        content.SetUrl("http://btl.dalnelix.cn/btl.html");
        content.SetImageUrl("http://btl.dalnelix.cn/icon.png");
        content.SetShareType(ContentType.Webpage);
        ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.WeChatMoments, content);

        sharepanel.GetComponent<sharepanelCtrl>().OnClickStartBack();
        Client.Client.share(Client.Client.OPCODE.SH_WCMOMENT);
    }

    /// <summary>
    /// ShareSDK calls this with each share outcome. Success dumps the result table as JSON, Fail
    /// prints its "stack" and "msg" entries, and Cancel prints a note. Any other state only gets
    /// the marker appended to res.
    /// </summary>
    void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // The marker is appended on every callback whatever the state, so res grows by one entry
        // per share result.
        res += " share操作完成了 ";
        if (state == ResponseState.Success)
        {
            print("share result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    /// <summary>
    /// Same state dispatch as ShareResultHandler, but on success the auth result table is not
    /// printed.
    /// </summary>
    void AuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("authorize success !");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }


    /// <summary>
    /// On success the user-info table is printed as JSON. On failure the same "stack" and "msg"
    /// keys are read as in the other handlers.
    /// </summary>
    void GetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnGUI()
    {

    }

    /// <summary>
    /// Passes the grant on to the tip panel's tipctrls component.
    /// </summary>
    public void SharedAndPermitShowOneTip()
    {
        tippanel.GetComponent<tipctrls>().PermitByShare();
    }

    public void OnClickCancelEnsurepanel()
    {
        shareensurepanel.SetActive(false);
    }
}
