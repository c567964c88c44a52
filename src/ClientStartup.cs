/*
 * Decides at scene start whether the client is online and which login, bind or phone panels to
 * show. On the first load it shows the linking panel and starts a background thread that pings the
 * server up to three times and sets offline mode. The thread reports back only through fields, and
 * Update picks that up on the main thread to run client startup, choose panels and initialize the
 * camera's UpdateCtrl. Later loads skip the ping and fill the uuid and phone display from the
 * saved user file. The static flagLogin tells MessageIndentify whether its phone dialog binds (0)
 * or switches account (1).
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class ClientStartup : MonoBehaviour
{
    public static string debugstr="";
    [SerializeField]
    private Text debugtext;
    [SerializeField]
    private GameObject offline;
    [SerializeField]
    private GameObject loginIdentify;
    [SerializeField]
    private GameObject bindPNumber;
    [SerializeField]
    private Text textUuid;
    [SerializeField]
    private GameObject textPNumber;
    [SerializeField]
    private GameObject buttonBind;
    public GameObject camera;
    /// <summary>
    /// Static so it is shared by every instance and across scene loads, and read and written only
    /// through GetUserType and SetUserType.
    /// </summary>
    private static USERTYPE userType;
    /// <summary>
    /// Milliseconds from InitialController.suBegin to the moment the ping thread is started, not to
    /// when the ping finishes.
    /// </summary>
    public static float startupTime = 0;
    private float lasttime;
    private bool shouldConnect = true;
    /// <summary>
    /// Stays -1 until the ping thread finishes, then holds its last testping result; only the value
    /// 1 makes CheckForConnection show the offline panel.
    /// </summary>
    private int ret=-1;
    /// <summary>
    /// -1 until a button is pressed, then 0 for bind or 1 for change account; MessageIndentify
    /// reads it to decide what a verified code does.
    /// </summary>
    public static int flagLogin = -1;
    private GameObject optips;
    [SerializeField]
    private GameObject linkServer;
    /// <summary>
    /// Written by the ping thread and read by Update on the main thread; volatile so Update sees
    /// the change and the earlier write to ret.
    /// </summary>
    private volatile bool flagTestping = false;

    // Start is called before the first frame update
    void Start()
    {
        ret = -1;
        flagTestping = false;
        if(!InitialController.initialized)
        {
            linkServer.SetActive(true);
            lasttime = Time.time;
            // Unity objects are generally used only from the main thread, so this thread only sets
            // plain fields and leaves all UI work to Update.
            Thread probe = new Thread(delegate ()
            {
                int res=0;
                // Stops at the first 0; results 2, 2, 1 end with res = 1 and offline mode on,
                // while a final result other than 0 or 1 leaves offlineMod unchanged.
                for(int i=0;i<3;i++)
                {
                    res = Client.Client.testping();
                    if (res == 0)
                        break;
                }
                if (res == 1)
                {
                    Client.Client.offlineMod = true;
                }
                else if (res == 0)
                {
                    Client.Client.offlineMod = false;
                }
                // ret is assigned before flagTestping so that Update, once it sees the flag, reads
                // the finished result.
                ret = res;
                flagTestping = true;
            });
            probe.Start();
            startupTime = (float)System.DateTime.Now.Subtract(InitialController.suBegin).TotalMilliseconds;
            // Set right away so that reloading this scene takes the else branch and does not ping
            // or call startup again.
            InitialController.initialized = true;
        }
        else
        {
            if (Client.Client.existUserfile())
            {
                SetTextUuid(Client.Client.readUuid().ToString());
                string pnumber = Client.Client.readPNumber();
                if (pnumber != "")
                {
                    ActivePNumber(pnumber);
                }
                else
                {
                    ActiveBindPNumber();
                }
            }
            else
            {
                loginIdentify.SetActive(false);
                bindPNumber.SetActive(false);
                textPNumber.SetActive(false);
                buttonBind.SetActive(false);
            }
        }
        
    }

    void Update()
    {
        // Cleared first so the startup work runs once for each finished probe.
        if(flagTestping)
        {
            flagTestping = false;
            linkServer.SetActive(false);
            CheckForConnection();
            camera.GetComponent<UpdateCtrl>().Init();
        }
    }

    private void OnGUI()
    {
    }
    public static USERTYPE GetUserType()
    {
        return userType;
    }
    public static void SetUserType(USERTYPE val)
    {
        userType = val;
    }
    public void OnClickBindPNumber()
    {
        flagLogin = 0;

        bindPNumber.SetActive(true);
    }
    public void SetTextUuid(string uuid)
    {
        textUuid.text = uuid;
    }

    public string GetTextPNumber()
    {
        return textPNumber.GetComponent<Text>().text;
    }
    
    public void OnClickChangeAccount()
    {
        flagLogin = 1;
        bindPNumber.SetActive(true);
    }
    public void ActivePNumber(string pnumber)
    {
        buttonBind.SetActive(false);
        textPNumber.SetActive(true);
        // Masks the middle four digits, so 13812345678 shows as 138****5678; a number of any other
        // length leaves the previous text in place.
        if(pnumber.Length == 11)
        {
            string showPNumber = pnumber.Substring(0, 3);
            string endString = pnumber.Substring(7, 4);
            showPNumber = showPNumber + "****" + endString;
            textPNumber.GetComponent<Text>().text = showPNumber;
        }
    }
    public void ActiveBindPNumber()
    {
        textPNumber.SetActive(false);
        buttonBind.SetActive(true);
    }
    /// <summary>
    /// Each save step runs in turn, and the first one that throws skips the rest, including commit
    /// and quit; the exception is dropped and Application.Quit runs in every case.
    /// </summary>
    public void OnClickQuit()
    {
        try
        {
            AchievementsLoad.SaveAchi();
            SLControl.SaveFile();
            SLControl.WriteCnBack();
            Client.Client.commitGameData(GameTime.gametimelist);
            Client.Client.quit();
        }
        catch (System.Exception)
        {
        }
        finally
        {
            Application.Quit();
        }            
    }
    /// <summary>
    /// Hides every panel first, then shows only the one that matches the saved user file and the
    /// ping result.
    /// </summary>
    private void CheckForConnection()
    {
        Debug.Log("offlinemod before startup: " + Client.Client.offlineMod);
        Client.Client.startup();        
        offline.SetActive(false);
        loginIdentify.SetActive(false);
        bindPNumber.SetActive(false);
        textPNumber.SetActive(false);
        buttonBind.SetActive(false);
        if (!Client.Client.existUserfile())
        {
            // Without a user file, a failed ping shows only the offline panel; otherwise the login
            // panel lets the user register.
            if (ret == 1)
            {
                offline.SetActive(true);
            }
            else
            {
                loginIdentify.SetActive(true);
            }
        }
        else
        {
            if (ret == 1)
            {
                offline.SetActive(true);
            }
            string uuid = Client.Client.readUuid().ToString();
            textUuid.text = uuid;
            string pnumber = Client.Client.readPNumber();
            // An empty or null saved number offers the bind button instead of a masked number.
            if(pnumber == null || pnumber.Length == 0)
            {
                buttonBind.SetActive(true);
            }
            else
            {
                ActivePNumber(pnumber);
            }
            // Login is attempted only when a user file exists, even if offline mode was set.
            Client.Client.login();
        }
    }
    public void ShowResultTips(string showtext)
    {
        // A tip still shown gives way to the new one, which gets its own full second.
        if (optips)
        {
            CancelInvoke("DestroyShowTips");
            DestroyShowTips();
        }
        // The tip is loaded from the Resources path Prefabs/OpTips, parented to this object and
        // centered on it.
        optips = (GameObject)Instantiate(Resources.Load("Prefabs/OpTips"));
        optips.transform.parent = transform;
        optips.transform.localPosition = new Vector3(0, 0, 0);
        optips.GetComponentInChildren<Text>().text = showtext;
        // Invoke finds the method by its name string, so renaming DestroyShowTips would silently
        // stop tips from being removed.
        Invoke("DestroyShowTips", 1f);
    }
    private void DestroyShowTips()
    {
        Destroy(optips);
        optips = null;
    }
}
