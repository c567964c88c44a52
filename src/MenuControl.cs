/*
 *
 *  菜单控制脚本，对返回菜单的按键和设置按键进行控制
 *
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuControl : MonoBehaviour
{
    public int scenenum = 1;

    /*
     *   组件
     */
    public GameObject Menupanel;
    /// <summary>
    /// Chooses the slide target; FixedUpdate moves the panel only during the 0.2 s after lt, which
    /// the open and close handlers set.
    /// </summary>
    public bool startShow;
    //初始位置
    private Vector3 oripos;
    //目标位置
    public Vector3 targetpos;
    //lasttime
    public float lt;
    //成就显示
    public static GameObject info;

    public GameObject loadingP;


    //地图
    public GameObject map;

    public GameObject person;


    // Start is called before the first frame update
    void Start()
    {
        // The panel's position in the scene is the closed spot, and the open spot is the same y
        // and z at x = 450.
        oripos = this.Menupanel.transform.localPosition;
        targetpos = new Vector3(450, oripos.y, oripos.z);
        info = GameObject.Find("Canvas/UI/info");
        info.SetActive(false);
    }

    void FixedUpdate()
    {
        if (startShow && Time.time - lt <= 0.2f)
        {
            // Moves at most 40 units per physics step; for example, a panel 200 units away arrives
            // after 5 steps, and one that is still short of its target when 0.2 s have passed
            // stops there.
            Menupanel.transform.localPosition = Vector3.MoveTowards(this.Menupanel.transform.localPosition, targetpos, 40);
            return;
        }
        if (startShow == false && Time.time - lt <= 0.2f)
        {
            Menupanel.transform.localPosition = Vector3.MoveTowards(this.Menupanel.transform.localPosition, oripos, 40);
        }
    }

    public void OnClickButtonMenu()
    {
        //播放音频，指定的索引为点击
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(3);
        if (!this.startShow)
        {
            OnClickButtonShowMenu();
        }
        else
        {
            OnClickButtonCloseMenu();
        }
    }
    //开启菜单器，激活菜单组件，设置最后时间
    public void OnClickButtonShowMenu()
    {
        this.startShow = true;
        lt = Time.time;
    }
    //关闭菜单器，反激活菜单组件，设置最后时间
    public void OnClickButtonCloseMenu()
    {
        this.startShow = false;
        lt = Time.time;
    }
    //开启设置界面
    public void OnClickButtonSet()
    {
        //关闭菜单
        OnClickButtonCloseMenu();
        //加载设置的附加页面
        SceneManager.LoadScene("sceneSet", LoadSceneMode.Additive);
    }
    //返回到开始菜单
    public void OnClickButtonReturnStartMenu()
    {
        // The loader is optional, and the same null check later chooses between an async load and
        // a direct one.
        if (this.loadingP != null)
        {
            this.loadingP.SetActive(true);
        }

        //更新时间
        if (SLControl.scenenum == 1)
        {
            // Adds the seconds since AchievementsLoad.saveTime to the stored chtime string, but
            // only while the childhood achievement is still "false"; for example, "30" with 12.5 s
            // elapsed becomes "42.5".
            if (AchievementsLoad.myachievements["childhood"] == "false")
            {
                AchievementsLoad.myachievements["chtime"] = (float.Parse(AchievementsLoad.myachievements["chtime"])
                    + Time.time - AchievementsLoad.saveTime).ToString();
            }

            // Scene 1 owns GameTime entries 0 to 5 and scene 2 owns entries 6 to 13; each
            // unfinished entry gains the time since its scene's shared stamp (Scene1Game or
            // Scene2Game), not a stamp of its own.
            for (int i = 0; i < 6; i++)
            {
                if (GameTime.gametimelist[i].gamestatus == false)
                {
                    TimeSpan sceneTime = DateTime.Now - AchievementsLoad.allgamestart["Scene1Game"];
                    GameTime.gametimelist[i].temptime += (float)(sceneTime.TotalSeconds);
                }
            }

        }
        else if (SLControl.scenenum == 2)
        {
            if (AchievementsLoad.myachievements["university"] == "false")
            {
                AchievementsLoad.myachievements["untime"] = (float.Parse(AchievementsLoad.myachievements["untime"])
                    + Time.time - AchievementsLoad.saveTime).ToString();
            }
            for (int i = 6; i < 14; i++)
            {
                if (GameTime.gametimelist[i].gamestatus == false)
                {
                    TimeSpan sceneTime = DateTime.Now - AchievementsLoad.allgamestart["Scene2Game"];
                    GameTime.gametimelist[i].temptime += (float)(sceneTime.TotalSeconds);
                }
            }
        }

        // Saving must come before ClearAllData, which wipes the in-memory state.
        if (SLControl.chapternum >= 1)
        {
            SLControl.SaveFile();
            AchievementsLoad.SaveAchi();
        }
        if (SLControl.scenenum >= 1)
        {
            SLControl.scenenum = 0;
        }
        ToolsBag.ClearAllData();

        if (this.loadingP != null)
        {
            // The VirtualizeLSP loader runs an async load with a progress bar; without it, the
            // start menu is loaded directly.
            this.loadingP.GetComponent<VirtualizeLSP>().OnClickReturnStartMenu();
        }
        else
        {
            SceneManager.LoadScene("sceneStartMenu");
        }
    }
    //通关
    public void PassTheGame()
    {
        // The completion bookkeeping runs only from chapter 2, and every other chapter just goes
        // to chapter selection.
        if (SLControl.chapternum == 2)
        {
            SLControl.chapternum += 1;
            SLControl.WriteCnBack();

            // These removals come before SaveFile, so the written save no longer holds these
            // items.
            ToolsBag.RemoveTool("tool_byz");
            ToolsBag.RemoveTool("tool_xwz");
            ToolsBag.RemoveTool("tool_studentcard");
            ToolsBag.RemoveTool("tool_yuepu");
            ToolsBag.RemoveTool("tool_healthreport");

            SLControl.SaveFile();
            ToolsBag.mysteryissolved["Chapter2"] = true;

            // The elapsed time is added the same way as on return to the start menu, and setting
            // university to "true" stops that method adding more time.
            AchievementsLoad.myachievements["untime"] = (float.Parse(AchievementsLoad.myachievements["untime"])
                    + Time.time - AchievementsLoad.saveTime).ToString();
            AchievementsLoad.myachievements["university"] = "true";
            AchievementsLoad.SaveAchi();

            //提交通关成就
            Client.Client.SynSaveToServer(Client.Client.readUuid().ToString());

            // With firstPlay at 1, DialogControl opens its dialog the next time it starts.
            SLControl.firstPlay = 1;
            ToolsBag.ClearAllData();
        }
        SceneManager.LoadScene("sceneChooseChapters");
    }
    //阴影文本消失
    private void SetAlpha()
    {
        info.SetActive(false);
    }
    //显示地图
    public void ShowMap()
    {
        this.map.SetActive(true);
        // Closes the menu through the MenuControl on Canvas, so it slides back as if the menu
        // button had been used.
        GameObject.Find("Canvas").GetComponent<MenuControl>().OnClickButtonCloseMenu();
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(16);
        // Places the marker at the map position that ToolsBag.roompath stores for the current
        // room.
        this.person.transform.localPosition = ToolsBag.roompath[ToolsBag.curRoom];
    }
    //关闭地图
    public void CloseMap()
    {
        this.map.SetActive(false);
    }
}
