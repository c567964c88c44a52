/*
 * A feedback form that gathers a description, category toggles, contact details and an optional
 * gallery image into a FeedBackData record and sends it through Client.Client.commitFeedBack.
 * Every frame, Update strips leading spaces from the description, caps it at 100 characters and
 * refreshes the character counter. fbType is seeded with "DF;" in Start, and each checked toggle
 * appends its code. OnClickUpload refuses to send while fbType is still exactly the seed. After a
 * successful send, ClearData resets the form. OnClickCancel also resets the form and hides the
 * panel.
 */
using Client;
using Newtonsoft.Json;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class FeedBack : MonoBehaviour
{
    public FeedBackData fbd;
    public Text inputtext;
    public Text warning;
    public GameObject successtip;
    public GameObject others;
    public GameObject wordstip;
    public GameObject inputfield;
    public GameObject phonenum;
    public RawImage ScreenShootPic;

    public Toggle tg;
    public Toggle[] tgs;

    public GameObject help;
    public GameObject imtip;

    void Start()
    {
        // The record is created once here and reused across submissions, so the fields it keeps
        // between sends carry over.
        fbd = new FeedBackData();
        fbd.fbType = "DF;";
        tg.isOn = false;
    }

    //检测输入状态
    void Update()
    {
        //去除开头的空格（词间的空格保留）
        inputfield.GetComponent<InputField>().text = inputfield.GetComponent<InputField>().text.TrimStart();
        //超过100字就不显示
        if (inputtext.text.Length > 100)
        {
            // The displayed text is read and the InputField is written, so a 120-character paste
            // is cut to its first 100 on the next frame.
            inputfield.GetComponent<InputField>().text = inputtext.text.Substring(0,100);
        }
        //输入字数显示
        wordstip.GetComponent<Text>().text = "(字数："+ inputtext.text.Length + "/100)";
    }

    public void OnClickUpload()
    {
        fbd.discription = inputtext.text;
        // tgs must hold at least seven toggles; with tgs[1] and tgs[3] on, fbType becomes
        // "DF;SU;SE;".
        if (tgs[0].isOn)
        {
            fbd.fbType += "OT;";
        }
        if (tgs[1].isOn)
        {
            fbd.fbType += "SU;";
        }
        if (tgs[2].isOn)
        {
            fbd.fbType += "PB;";
        }
        if (tgs[3].isOn)
        {
            fbd.fbType += "SE;";
        }
        if (tgs[4].isOn)
        {
            fbd.fbType += "NS;";
        }
        if (tgs[5].isOn)
        {
            fbd.fbType += "SL;";
        }
        if(tgs[6].isOn)
        {
            fbd.fbType += "CR;";
        }
        // Only true when no toggle was checked, so the warning shows and nothing is sent.
        if(fbd.fbType == "DF;")
        {
            warning.gameObject.SetActive(true);
            return;
        }
        // A ";" is appended even when the phone field is empty.
        fbd.contact = phonenum.GetComponent<InputField>().text + ";";
        fbd.feedbackTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        fbd.clientVersion = Application.version;
        fbd.operatingsystem = SystemInfo.operatingSystem;
        fbd.deviceModel = SystemInfo.deviceModel;
        // The consent toggle is stored as the char 'y' or 'n'.
        fbd.isAgreeContact = tg.isOn ? 'y' : 'n';
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            fbd.networkType = "None";
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            fbd.networkType = "数据流量";
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            fbd.networkType = "Wifi";
        }
        // The send comes before ClearData, so base64img and contact still hold this submission's
        // values.
        Client.Client.commitFeedBack(fbd);
        ClearData();
        others.SetActive(false);
        successtip.SetActive(true);
        imtip.SetActive(false);
    }

    public void OnClickCancel()
    {
        // fbType goes back to its seed so the next upload starts without old category codes.
        fbd.fbType = "DF;";
        fbd.discription = "";
        warning.gameObject.SetActive(false);
        successtip.SetActive(false);
        gameObject.SetActive(false);
        others.SetActive(true);
        inputfield.GetComponent<InputField>().text = "";
        imtip.SetActive(false);
    }

    void PickImage(int maxSize)
    {
        // The callback receives a null path when no image is picked, leaving the current preview
        // as it is.
        NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) =>
        {
            debugstr += "Image path: " + path;
            debugstr += "saved: " + Application.persistentDataPath + "/proof.png";
            if (path != null)
            {
                // Create Texture from selected image
                //压缩
                Texture2D texture = TextureUtility.LoadTexture(path);
                if (texture != null)
                {
                    imtip.SetActive(false);
                    // After scaling, both the preview and the Base64 payload are read from
                    // proof.png under persistentDataPath, not from the picked path.
                    TextureUtility.ScalePoint(texture, 480, 360);
                    ScreenShootPic.texture = TextureUtility.LoadTexture(Application.persistentDataPath + "/proof.png");
                    fbd.base64img = ImgToBase64String(Application.persistentDataPath + "/proof.png");
                }
                else
                {
                    // This tip marks a picked file that could not be loaded as a texture.
                    imtip.SetActive(true);
                }
            }
        }, "选择一张图片，大小小于6MB", "image/png");

        debugstr += "Permission result: " + permission;

    }

    public void OnClickGetPic()
    {
        // Taps are ignored while the picker is already open.
        if (NativeGallery.IsMediaPickerBusy()) return;
        SLControl.needPause = false;
        PickImage(512);
    }

    public string ImgToBase64String(string path)
    {
        // The whole file is read into one buffer sized from stream.Length and returned as a Base64
        // string.
        using (FileStream stream = new FileStream(path, FileMode.Open,FileAccess.Read))
        {
            byte[] buff = new byte[stream.Length];
            stream.Read(buff,0, (int)stream.Length);
            return Convert.ToBase64String(buff);
        }
    }

    private string debugstr = "";
    private void OnGUI()
    {
    }

    public void SetNeedPauseFalse()
    {
        SLControl.needPause = false;
        SLControl.needPauseKeyboard = false;
    }

    public void OnClickShowHelp()
    {
        help.SetActive(true);
    }
    public void OnClickCloseHelp()
    {
        help.SetActive(false);
    }

    /// <summary>
    /// This unchecks every toggle, empties both inputs, removes the preview and clears image and
    /// contact. fbType and discription are not touched here.
    /// </summary>
    public void ClearData()
    {
        tg.isOn = false;
        for(int i = 0; i < tgs.Length; i++)
        {
            tgs[i].isOn = false;
        }
        inputfield.GetComponent<InputField>().text = "";

        phonenum.GetComponent<InputField>().text = "";
        ScreenShootPic.texture = null;
        fbd.base64img = "";
        fbd.contact = "";
    }
}


public class FeedBackData
{
    public long fid;
    public long uuid;
    public string fbType;//“;”隔开进行多选
    public string discription;
    public string feedbackTime;
    //System.operatingSystem
    public string operatingsystem;
    //System.deviceModel
    public string deviceModel;
    //根据unity,NetworkReachability
    public string networkType;
    //注意要与服务器端保持一致
    public string clientVersion;
    /// <summary>
    /// OnClickUpload sets this to 'y' or 'n'.
    /// </summary>
    public char isAgreeContact;
    public string contact;
    /// <summary>
    /// This is empty after ClearData or when no image was picked.
    /// </summary>
    public string base64img;

}
