/*
 * Runs the phone-number dialogs for login, bind and account switch. It checks an 11-digit number
 * and requests an SMS code. It then blocks new requests during a countdown. It verifies the
 * entered code, then registers, binds or switches account depending on ClientStartup.flagLogin.
 * The reply from SendMessageCode is kept in resp, extended with the number and code, and passed
 * back to IdentifyMsgCode, which needs its "md5" entry. Each outcome updates the uuid and phone
 * display through the ClientStartup on the object named Canvas.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;



public class MessageIndentify : MonoBehaviour
{
    [SerializeField] private Text identifyTip;
    [SerializeField]
    private GameObject choice;
    [SerializeField]
    private GameObject bindPNumber;
    [SerializeField]
    private GameObject loginIdentify;
    [SerializeField] private InputField phoneNumber;
    [SerializeField] private InputField identifyCode;
    [SerializeField] private Button butGetCode;
    [SerializeField] private Text remainTime;
    /// <summary>
    /// Seconds left in the resend countdown, counted down by TimeDown.
    /// </summary>
    int count;
    //总共等待时间（验证码的失效时间）
    [SerializeField] private int totalTime = 60;
    [SerializeField] private Text tips;
    [SerializeField] private Text textUnidentify;
    [SerializeField] private Text textShowLog;
    [SerializeField] private GameObject buttonChangeAccount;
    /// <summary>
    /// Set only by OnPhoneNumberEnd and cleared by back or after a bind that asks which save to
    /// keep; a code request or commit needs it true.
    /// </summary>
    private bool isPhoneNumberLegal;
    private bool isIdentifyCodeLegal;
    private Color textUnidentifyColor;
    private ClientStartup clientStartup;
    /// <summary>
    /// Null until a code request succeeds; after a successful check its "md5" entry is removed, so
    /// the same reply cannot be verified twice.
    /// </summary>
    Dictionary<string, object> resp;
    // Start is called before the first frame update
    void Start()
    {
        identifyTip.text = "";
        if(choice)
        {
            choice.SetActive(false);
        }               
        // Needs an active object named "Canvas" that has a ClientStartup, or the later display
        // calls fail.
        clientStartup = GameObject.Find("Canvas").GetComponent<ClientStartup>();
        phoneNumber.text = "";
        if(textUnidentify != null)
        {
            textUnidentifyColor = textUnidentify.color;
        }
        

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPhoneNumberChange()
    {
        // Caps input at 11 characters as the user types.
        if(phoneNumber.text.Length>11)
        {
            phoneNumber.text = phoneNumber.text.Substring(0, 11);
        }
    }
    public void OnPhoneNumberEnd()
    {
        if (!CheckPhoneNumber(phoneNumber.text))
        {
            tips.text = "手机号不规范，请重新输入";
            isPhoneNumberLegal = false;
        }
        else if(ClientStartup.flagLogin == 1 && phoneNumber.text.Equals(Client.Client.readPNumber()))
        {
            tips.text = "禁止切换到当前账号";
            isPhoneNumberLegal = false;
        }
        else
        {
            tips.text = "";
            isPhoneNumberLegal = true;
        }
    }
    private bool CheckPhoneNumber(string s)
    {
        // Only digits pass, and only at exactly 11 characters: "1381234567a" fails the pattern and
        // "138123456" fails the length.
        Regex r = new Regex(@"^[0-9]+$");
        if(s.Length != 11)
        {
            return false;
        }
        if (!r.Match(s).Success)
        {
            return false;
        }
        return true;
    }
    public void OnClickGetCode()
    {
        identifyTip.text = "";
        // An invalid number does nothing here; the reason already shows in tips from
        // OnPhoneNumberEnd.
        if (isPhoneNumberLegal)
        {
            resp = Client.Client.SendMessageCode(phoneNumber.text);
            if(resp == null)
            {
                identifyTip.text = "获取失败！";
                return;
            }
            Log("getCode");
            //验证码倒计时
            butGetCode.enabled = false;
            count = totalTime;
            StartCoroutine(TimeDown());
        }
    }
    public void OnIndentifyCodeChange()
    {
        if(identifyCode.text.Length>6)
        {
            identifyCode.text = identifyCode.text.Substring(0, 6);
        }
    }
    public void OnIndentifyCodeEnd()
    {
        // Any non-empty code counts as legal here; whether it is right is decided by
        // IdentifyMsgCode.
        if (identifyCode.text != null && identifyCode.text.Length > 0)
        {
            isIdentifyCodeLegal = true;
        }
        else
        {
            isIdentifyCodeLegal = false;
        }
    }
    /// <summary>
    /// Returns 1 only when IdentifyMsgCode answers 0; every other path shows a message and returns
    /// 0.
    /// </summary>
    private int CommitIdentifyCode()
    {
        if (!isPhoneNumberLegal)
        {
            tips.text = "请输入正确的手机号";
            return 0;
        }
        if (isIdentifyCodeLegal)
        {
            tips.text = "";
            if (resp != null)
            {
                // The number and code are written into the reply from SendMessageCode so
                // IdentifyMsgCode gets them together with its "md5" entry.
                if (resp.ContainsKey("pnumber"))
                {
                    resp["pnumber"] = phoneNumber.text;
                }
                else
                {
                    resp.Add("pnumber", phoneNumber.text);
                }
                if (resp.ContainsKey("code"))
                {
                    resp["code"] = identifyCode.text;
                }
                else
                {
                    resp.Add("code", identifyCode.text);
                }
            }
            // No earlier code request, or a reply already used, ends here with the switch-failed
            // message.
            if (resp == null || !resp.ContainsKey("md5"))
            {
                identifyTip.text = "切换失败！";
                return 0;
            }
            int status = Client.Client.IdentifyMsgCode(resp);
            // IdentifyMsgCode answers -1 for a failed check, 0 for success, 1 for a wrong code and
            // 2 for an expired code; any other value returns 0 with no message.
            if (status == -1)
            {
                identifyTip.text = "验证失败！";
                return 0;
            }
            else if (status == 0)
            {
                if (resp.ContainsKey("md5"))
                    resp.Remove("md5");
                return 1;
            }
            else if (status == 1)
            {
                identifyTip.text = "验证码错误！";
            }
            else if (status == 2)
            {
                identifyTip.text = "验证码已过期!";
            }
            return 0;
        }
        else
        {
            tips.text = "请输入验证码";
            return 0;
        }
    }
    public void OnClickCommitCode()
    {
        if(CommitIdentifyCode() == 1)
        {
            // On the login panel a verified code registers the number, and on success the panel
            // closes and the new uuid and masked number are shown.
            if(Client.Client.register(phoneNumber.text) == -1)
            {
                identifyTip.text = "注册失败！";
                return;
            }
            loginIdentify.SetActive(false);
            clientStartup.SetTextUuid(Client.Client.readUuid().ToString());
            clientStartup.ActivePNumber(phoneNumber.text);
        }
    }
    public void OnClickBindPNumber()
    {
        identifyTip.text = "";
        if (CommitIdentifyCode() == 1)
        {
            // With flagLogin still -1 a verified code does nothing here.
            if (ClientStartup.flagLogin == 0)
            {//绑定
                int flagbindcode = Client.Client.bind(phoneNumber.text);
                // bind answers 0 when bound outright and 1 when a choice of save is needed; any
                // other value is shown as failure.
                if (flagbindcode == 0)
                {
                    clientStartup.ActivePNumber(phoneNumber.text);
                    bindPNumber.SetActive(false);
                    buttonChangeAccount.SetActive(true);
                }
                else if (flagbindcode == 1)
                {
                    // Opens the choice panel, where OnClickBindYes takes the server's save and
                    // OnClickBindNo uploads the local one.
                    choice.SetActive(true);
                    clientStartup.SetTextUuid(Client.Client.readUuid().ToString());
                    clientStartup.ActivePNumber(phoneNumber.text);
                    identifyCode.text = "";
                    phoneNumber.text = "";
                    isIdentifyCodeLegal = false;
                    isPhoneNumberLegal = false;
                }
                else
                {
                    identifyTip.text = "绑定失败！";
                }
            }
            else if(ClientStartup.flagLogin == 1)
            {//切换账号
                // Switching account registers the new number; the new uuid then comes from the
                // user file.
                if (Client.Client.register(phoneNumber.text) == -1)
                {
                    identifyTip.text = "切换失败！";
                    return;
                }
                clientStartup.SetTextUuid(Client.Client.readUuid().ToString());
                clientStartup.ActivePNumber(phoneNumber.text);
                identifyCode.text = "";
                phoneNumber.text = "";
                bindPNumber.SetActive(false);
                clientStartup.ShowResultTips("切换成功!");
            }
        }
    }
    public void OnClickBindYes()
    {
        Client.Client.SynSaveFromServer(Client.Client.readUuid().ToString());
        choice.SetActive(false);
        bindPNumber.SetActive(false);
        buttonChangeAccount.SetActive(true);
        clientStartup.ShowResultTips("绑定成功!");
    }
    public void OnClickBindNo()
    {        
        Client.Client.SynSaveToServer(Client.Client.readUuid().ToString());
        choice.SetActive(false);
        bindPNumber.SetActive(false);
        buttonChangeAccount.SetActive(true);
        clientStartup.ShowResultTips("绑定成功!");
    }
    /// <summary>
    /// Because the loop runs while count is zero or more, a start of 60 shows 60 down to 00 and the
    /// button returns after about 61 seconds.
    /// </summary>
    IEnumerator TimeDown()
    {
        while (count >= 0)
        {
            remainTime.text = string.Format("重新发送({0:D2})", count);
            yield return new WaitForSeconds(1);
            count--;
        }
        butGetCode.enabled = true;
        remainTime.text = "获取验证码";
    }
    public void OnClickUnidentify()
    {
        Log("游客登录");
        // The result of guest registration is not checked; the display updates only if a user file
        // exists afterwards.
        Client.Client.register("");
        loginIdentify.SetActive(false);
        if (Client.Client.existUserfile())
        {
            clientStartup.SetTextUuid(Client.Client.readUuid().ToString());
            clientStartup.ActiveBindPNumber();
        }
    }
    /// <summary>
    /// Hover highlight; the exit handler restores the color saved in Start.
    /// </summary>
    public void OnEnterUnidentify()
    {
        textUnidentify.color = Color.white;
    }
    public void OnExitUnidentify()
    {
        textUnidentify.color = textUnidentifyColor;
    }
    /// <summary>
    /// Clears the input and flags, but resp is kept for a later commit.
    /// </summary>
    public void OnClickBack()
    {
        identifyTip.text = "";
        phoneNumber.text = "";
        identifyCode.text = "";
        isPhoneNumberLegal = false;
        isIdentifyCodeLegal = false;
        bindPNumber.SetActive(false);
    }
    private void Log(string s)
    {
        // Appends each entry to the on-screen log text, which keeps growing.
        textShowLog.text += string.Format("[{0}], ", s);
    }
}
