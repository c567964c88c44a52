/*
 * Holds the toolbar as static state: three index-aligned lists of held items (id, display name,
 * sprite name), fifteen slot objects on three pages of five, the solved-puzzle flags and room
 * positions. Awake finds scene objects by name, hides every slot, then loads the current save
 * through SLControl.LoadSaveFile or clears the data. AddTool and RemoveTool keep the first
 * curToolsNum items shown in slots with matching sprites. Tools, ToolDetail, ToolImage and
 * SLControl read and change these fields directly, and other helpers switch pages and show or hide
 * the canvas, detail panel and camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolsBag : MonoBehaviour {

    public static GameObject thisCanvas;
    public static GameObject showPanel;
    public static GameObject thisCamera;
    public static GameObject BGMC;
    /// <summary>
    /// Set by Tools while a slot is pressed; a following slot stops once it is false.
    /// </summary>
    public static bool dragging;
    public static GameObject toolbag;
    public static List<GameObject> toolsList;
    public static GameObject[] pages;
    public static int activePagenum;
    /// <summary>
    /// Polled by ToolDetail each fixed step to open or close the detail picture.
    /// </summary>
    public static bool showdetailyes;
    public static string curRoom = "BedRoom";

    public static bool hadloadscene = false;

    public static bool PCLocked;

    // 这个字典用来标记文件传入传出的时候哪些机关解开了。
    public static Dictionary<string, bool> mysteryissolved;

    public static bool canload = true;

    /// <summary>
    /// When false, Awake clears the toolbar instead of loading a save.
    /// </summary>
    public bool needReadFile = true;

    public Text pageName;

    /// <summary>
    /// Number of leading items in toolsname that have a visible slot; it never exceeds 15.
    /// </summary>
    public static int curToolsNum;
    public static List<string> toolsname;
    public static List<string> toolsCnName;// 这个是用来显示当工具点击的时候用的中文名字
    public static List<string> toolsPicname;// 每个工具的图片命名。记为XXX.png
    /// <summary>
    /// Slot object names in slot order, so a slot's position here is the index of the item it
    /// shows.
    /// </summary>
    public static List<string> toolsToolsSlotName;
    /// <summary>
    /// Item id chosen by the last pressed slot; empty after ClearAllData.
    /// </summary>
    public static string curTools;

    public static Dictionary<string, string> SelfState;

    // 这个是所有从地面隐藏的工具
    public static Dictionary<string, GameObject> RemovedTools;

    // 这个是切换房间的路径
    public static Dictionary<string, Vector3> roompath;

    // 这个是被打开的tips
    public static List<string> tipPermitted;
    // Use this for initialization
    void Awake() {

        //场景的控制
        if (SLControl.scenenum == 1)
        curRoom = "BedRoom";
        else if (SLControl.scenenum == 2)
            curRoom = "dormitory";
        // GameObject.Find only returns active objects, so every lookup happens before the slots
        // and pages are hidden below.
        thisCanvas = GameObject.Find("Canvas");
        showPanel = GameObject.Find("ZMBoxDetail");
        thisCamera = GameObject.Find("Main Camera0");
        BGMC = GameObject.Find("BGM");
        RemovedTools = new Dictionary<string, GameObject>();

        // 工具栏初始化
        PCLocked = true;
        dragging = false;
        SelfState = new Dictionary<string, string>();

        showdetailyes = false;

        toolsList = new List<GameObject>();
        toolsname = new List<string>();
        toolsCnName = new List<string>();
        toolsPicname = new List<string>();
        toolsToolsSlotName = new List<string>();

        pages = new GameObject[4];
        curToolsNum = 0;
        activePagenum = 0;
        // Only pages 0 to 2 are filled, and all page arithmetic works modulo 3.
        for (int i = 0; i < 3; i++)
        {
            string pageP = "Page" + (i + 1);
            pages[i] = GameObject.Find(pageP);
        }
        for (int i = 0; i < 15; i++) // 因为这个工具栏一页是5个，有三页一共15格。
        {
            string slotName = "ToolSlot"  + (i + 1);
            toolsList.Add(GameObject.Find(slotName));
        }

        pages[0].SetActive(true);
        pages[1].SetActive(false);
        pages[2].SetActive(false);

        for (int i = 0; i < 15; i++)
        {
            toolsToolsSlotName.Add(toolsList[i].name);
            toolsList[i].SetActive(false);
        }
        // LoadSaveFile calls ClearAllData itself before loading.
        if (needReadFile)
        {
            SLControl.LoadSaveFile();
        }
        else
        {
            ClearAllData();
        }
    }

    /// <summary>
    /// Replaces both dictionaries, so every flag starts false; called at launch and by
    /// SLControl.ResetAllFile. Each key appears once, as Dictionary.Add throws on a duplicate.
    /// </summary>
    public static void initial()
    {
        mysteryissolved = new Dictionary<string, bool>();
        roompath = new Dictionary<string, Vector3>();
        // 第一章的机关
        mysteryissolved.Add("Pintu", false); // 拼图结束
        mysteryissolved.Add("LockTresure", false);
        mysteryissolved.Add("HomeWork", false);
        mysteryissolved.Add("ELock", false);
        mysteryissolved.Add("LXGame", false);
        mysteryissolved.Add("NinjiaGame", false);
        mysteryissolved.Add("PandaGame", false);
        mysteryissolved.Add("BottelGame", false);
        mysteryissolved.Add("DoorGame", false);
        mysteryissolved.Add("DigTresureBox", false);
        mysteryissolved.Add("StoneBreaked", false);

        //房间间路径
        roompath.Add("BedRoom", new Vector3(-90, -205, 0));
        roompath.Add("LivingRoom", new Vector3(179, 64, 0));
        roompath.Add("Yard", new Vector3(-244, 68, 0));

        
        // 第二章的机关---------
        mysteryissolved.Add("printM_xwz", false);// 印刷模块游戏越野战
        mysteryissolved.Add("printM_byz", false);// 印刷模块游戏编译战
        mysteryissolved.Add("jwc_nldj", false);
        mysteryissolved.Add("jwc_gldj", false);
        mysteryissolved.Add("library_nldj", false);
        mysteryissolved.Add("library_gldj", false);
        mysteryissolved.Add("xlsold_wcsdgame", false);
        mysteryissolved.Add("xlsold_nldj", false);
        mysteryissolved.Add("xls_mm", false);
        mysteryissolved.Add("dianzhacpt2", false);
        mysteryissolved.Add("sushedamensuo", false);
        mysteryissolved.Add("roadjiantou", false);

        mysteryissolved.Add("LockBook", false);
        mysteryissolved.Add("BinaryLock", false);
        mysteryissolved.Add("ProgramGame", false);
        mysteryissolved.Add("matongGame", false);
        mysteryissolved.Add("xlsLock", false);
        mysteryissolved.Add("GuitarGame", false);
        mysteryissolved.Add("PhoneLock", false);
        mysteryissolved.Add("Computer", false);
        mysteryissolved.Add("collegedoor", false);

        mysteryissolved.Add("Chapter2", false);

        roompath.Add("ReadRoom", new Vector3(382, 133, 0));
        // Rooms may share one position, as dormitory, bathroom, dormitorydoor and
        // dormitorycorridor do.
        roompath.Add("dormitory", new Vector3(-396, 195, 0));
        roompath.Add("bathroom", new Vector3(-396, 195, 0));
        roompath.Add("jwc", new Vector3(382, 133, 0));
        roompath.Add("Road", new Vector3(-231, -24, 0));
        roompath.Add("CollegeDoor", new Vector3(460, -230, 0));
        roompath.Add("dormitorydoor", new Vector3(-396, 195, 0));
        roompath.Add("dormitorycorridor", new Vector3(-396, 195, 0));
        roompath.Add("trainroomnow", new Vector3(-16, -308, 0));
        roompath.Add("trainroompast", new Vector3(-16, -308, 0));
        roompath.Add("trainroomdoor", new Vector3(-16, -308, 0));
        roompath.Add("jxlhall", new Vector3(382, 133, 0));

        tipPermitted = new List<string>();
    }

   

    void Start () {

        fadeinout.instance.fadeinset();
    }

    private void Update()
    {

    }

    // button
    public void OnClickButtonNextToolsBagPage()
    {
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(3);
        // Cycles 0, 1, 2, 0 and hides the other two pages; the label reads "2/3" for page index 1.
        activePagenum = (activePagenum + 1) % 3;
        pages[activePagenum%3].SetActive(true);
        pages[(activePagenum+1) % 3].SetActive(false);
        pages[(activePagenum+2) % 3].SetActive(false);
        pageName.text = (activePagenum + 1) + "/3";
    }

    // button
    public void OnClickButtonLastToolsBagPage()
    {
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(3);
        // C# % keeps the sign, so from page 0 the result is -1, which becomes 2.
        activePagenum = (activePagenum - 1) % 3;
        if (activePagenum < 0)
        {
            activePagenum = 3 + activePagenum;
        }
        pages[activePagenum % 3].SetActive(true);
        pages[(activePagenum + 1) % 3].SetActive(false);
        pages[(activePagenum + 2) % 3].SetActive(false);
        pageName.text = (activePagenum + 1) + "/3";
    }

    public void setPageByNum(int pn)
    {
        // Mathf.Abs folds negative page numbers: -1 gives page 1, and 4 also gives page 1.
        activePagenum = Mathf.Abs(pn % 3);
        pages[activePagenum % 3].SetActive(true);
        pages[(activePagenum + 1) % 3].SetActive(false);
        pages[(activePagenum + 2) % 3].SetActive(false);
        pageName.text = (activePagenum + 1) + "/3";
    }

    // Auxiliary functions
    public static void AddTool(string toolname, string chineseName, string fileName)
    {
        // All three lists grow together, so one index describes one item.
        toolsname.Add(toolname);
        toolsCnName.Add(chineseName);
        toolsPicname.Add(fileName);
        // Beyond 15 items, the new item stays in the lists without a slot until a removal frees
        // one.
        if (curToolsNum < toolsname.Count && curToolsNum < 15)
        {
            toolsList[curToolsNum].SetActive(true);
            ToolsBag.setImage(toolsList[curToolsNum].GetComponent<Image>(), toolsPicname[curToolsNum]);
            curToolsNum++;
        }
        // Shows the page of the last filled slot: with 6 shown items, (6-1)/5 = 1, the second
        // page.
        int temppagenum = (curToolsNum - 1) / 5;
        // Needs an active ToolsBag on the "Main Camera0" object.
        GameObject.Find("Main Camera0").GetComponent<ToolsBag>().setPageByNum(temppagenum);
    }

    public static void RemoveTool(string toolname)
    {
        // Only the first item with this id is removed.
        int tid = toolsname.IndexOf(toolname);
        if (tid >= 0)
        {
            // Only an item shown in a slot (one of the first curToolsNum) has a slot to reset,
            // shift or free.
            if (tid < curToolsNum)
            {
                //重置工具（防止在删除的过程中没有断绝拖拽监控
                toolsList[tid].GetComponent<Tools>().following = false;
            }

            if (tid == curToolsNum - 1)
            {
                toolsList[tid].SetActive(false);
            }
            else if (tid < curToolsNum - 1)
            {
                // Sprites shift left by one: with 4 shown items and tid 1, slots 1 and 2 take the
                // sprites of items 2 and 3, and slot 3 is hidden.
                for (int i = tid; i < curToolsNum- 1; i++)
                {
                    ToolsBag.setImage(toolsList[i].GetComponent<Image>(), toolsPicname[i + 1]);
                }
                toolsList[curToolsNum - 1].SetActive(false);
            }

            if (tid < curToolsNum && toolsname.Count > curToolsNum)
            {
                // The first item past the shown slots moves up into the last slot, which stays shown.
                toolsList[curToolsNum - 1].SetActive(true);
                ToolsBag.setImage(toolsList[curToolsNum - 1].GetComponent<Image>(), toolsPicname[curToolsNum]);
            }
            else if (tid < curToolsNum)
            {
                // The visible count drops only when no hidden item can refill the last slot;
                // removing an item that has no slot changes only the lists.
                curToolsNum--;
            }

            // The list removals come last because the sprite shifts above read the old indices.
            toolsname.RemoveAt(tid);
            toolsCnName.RemoveAt(tid);
            toolsPicname.RemoveAt(tid);

            canload = true;
        }
    }

    public static void setImage(Image image, string picName)
    {
        // The name is a path relative to a Resources folder, without extension.
        Object asset = Resources.Load(picName, typeof(Sprite));

        Sprite sprite = null;
        try
        {
            // Instantiate throws on a null asset; the catch leaves sprite null, so the image shows
            // no sprite.
            sprite = Instantiate(asset) as Sprite;
        }
        catch (System.Exception)
        {
        }

        image.sprite = sprite;
    }

    //改变画布属性
    public static void ActivateCanvas(bool val)
    {
        // Hides by transparency and by blocking input, leaving the canvas object active.
        if (!val)
        {
            CanvasGroup cg = thisCanvas.GetComponent<CanvasGroup>();
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;
            return;
        }
        CanvasGroup cg2 = thisCanvas.GetComponent<CanvasGroup>();
        cg2.alpha = 1;
        cg2.interactable = true;
        cg2.blocksRaycasts = true;
    }

    // tool detials show
    public static void ActivateShowPanel()
    {
        showPanel.SetActive(true);
        showPanel.GetComponent<CanvasGroup>().alpha = 1;
        showPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        showPanel.GetComponent<CanvasGroup>().interactable = true;
    }

    // click the bug to switch out the camera view mode
    public static void ActivateCamera(bool val)
    {
        // Showing the camera also restarts the background music when a BGM object was found.
        thisCamera.SetActive(val);
        if(val == true && BGMC != null)
        {
            BGMC.GetComponent<AudioSource>().Play();
        }
    }

    public static void ClearAllData()
    {
        // Removing from the end avoids any sprite shifting; afterwards curToolsNum is 0 and every
        // used slot is hidden.
        while(toolsname.Count > 0)
        {
            RemoveTool(toolsname[toolsname.Count - 1]);
        }
        curTools = "";
        toolsname.Clear();
        toolsCnName.Clear();
        toolsPicname.Clear();
        // Also forgets vanished scene objects, so the next load alone decides which stay hidden.
        SLControl.VanishedTools.Clear();
    }

    public static void resetcurToolPos()
    {
        // curTools must be in toolsname, since its index is also its slot.
        toolsList[toolsname.IndexOf(curTools)].GetComponent<Tools>().ResetPos();
    }
}
