/*
 * Drives a four-door chapter selection screen: doors whose chapter SLControl.chapternum has
 * unlocked stay lit, hovering lights any door, and clicking an unlocked door either starts a scene
 * load or shows a tip. On start it fades the screen in, may open the questionnaire, and shows an
 * achievement message for 1.5 seconds. Before chapter 1 or 2 loads, it records the start time and
 * copies solved puzzles from ToolsBag.mysteryissolved into GameTime.gametimelist, so that list
 * must already hold its entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class FourDoorControl : MonoBehaviour
{
    public GameObject[] lights;
    public int ActiveDoorNum;
    public GameObject Questionaire;
    public GameObject loadPanel;
    /// <summary>
    /// Static, so every instance shares it; each Start looks it up again by path before using it.
    /// </summary>
    static GameObject info;
    public GameObject tip;
    // Start is called before the first frame update
    void Start()
    {
        info = GameObject.Find("Canvas/UI/info");
        info.SetActive(false);
        fadeinout.instance.fadeinset();
        // Lights at index chapternum and above start off and those below start on. With chapternum
        // 2 and four lights, 0 and 1 are lit and 2 and 3 are dark. The second loop also stops at
        // the array end if chapternum is larger than the array.
        for (int i = lights.Length - 1; i >= SLControl.chapternum; i--)
        {
            lights[i].SetActive(false);
        }
        for (int i = 0; i < lights.Length && i < SLControl.chapternum; i++)
        {
            lights[i].SetActive(true);
        }
        if (SLControl.chapternum >= 3 && SLControl.firstPlay == 1)
        {
            Questionaire.SetActive(true);
        }
        if (SLControl.firstPlay == 1 && ToolsBag.mysteryissolved["ELock"])
        {
            info.SetActive(true);
            info.transform.Find("infotext").gameObject.GetComponent<Text>().text = " 恭喜您达成童年成就！";
            Invoke("SetAlpha", 1.5f);
        }
        // If both achievements hold, this text overwrites the first message, and both timers hide
        // the panel at the same moment.
        if (SLControl.firstPlay == 1 && ToolsBag.mysteryissolved["Chapter2"])
        {
            info.SetActive(true);
            info.transform.Find("infotext").gameObject.GetComponent<Text>().text = " 恭喜您达成大学毕业成就！";
            Invoke("SetAlpha", 1.5f);
        }
    }

    void SetAlpha()
    {
        info.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnPointerEnterDoor1()
    {
        lights[0].SetActive(true);
    }
    public void OnPointerExitDoor1()
    {
        // Exit puts back the lit state that Start gave this door rather than always turning it
        // off.
        lights[0].SetActive(SLControl.chapternum >= 1);
    }

    public void OnPointerEnterDoor2()
    {
        lights[1].SetActive(true);
    }
    public void OnPointerExitDoor2()
    {
        lights[1].SetActive(SLControl.chapternum >= 2);
    }

    public void OnPointerEnterDoor3()
    {
        lights[2].SetActive(true);
    }
    public void OnPointerExitDoor3()
    {
        lights[2].SetActive(SLControl.chapternum >= 3);
    }

    public void OnPointerEnterDoor4()
    {
        lights[3].SetActive(true);
    }
    public void OnPointerExitDoor4()
    {
        lights[3].SetActive(SLControl.chapternum >= 4);
    }

    public void OnClickDoor1()
    {
        if (SLControl.chapternum >= 1)
        {
            fadeinout.instance.fadeoutset();
            SLControl.scenenum = 1;
            AchievementsLoad.allgamestart["Scene1Game"] = DateTime.Now;
            // Game values 1 to 6 map to list indexes 0 to 5. Statuses are only ever set to true
            // here and never cleared.
            for (int i = 0; i < 6; i++)
            {
                string gameName = Enum.GetName(typeof(GAME), i + 1);
                if (ToolsBag.mysteryissolved[gameName])
                {
                    GameTime.gametimelist[i].gamestatus = true;
                }
            }

            if (AchievementsLoad.myachievements["childhood"] == "false")
            {
                //ish end of the 1 game and begining of the chapter 1
                AchievementsLoad.saveTime = Time.time;
            }
            loadPanel.SetActive(true);
            loadPanel.GetComponent<VirtualizeLSP>().OnClickStartChangeScene2Cpt1();
        }
    }
    public void OnClickDoor2()
    {
        // Unlike door 1, this path does not call fadeoutset. It covers game values 7 to 14 at
        // indexes 6 to 13.
        if (SLControl.chapternum >= 2)
        {
            SLControl.scenenum = 2;
            AchievementsLoad.allgamestart["Scene2Game"] = DateTime.Now;
            for (int i = 6; i < 14; i++)
            {
                string gameName = Enum.GetName(typeof(GAME), i + 1);
                if (ToolsBag.mysteryissolved[gameName])
                {
                    GameTime.gametimelist[i].gamestatus = true;
                }
            }
            if (AchievementsLoad.myachievements["university"] == "false")
            {
                AchievementsLoad.saveTime = Time.time;
            }
            loadPanel.SetActive(true);
            loadPanel.GetComponent<VirtualizeLSP>().OnClickStartChangeScene();
        }
    }
    public void OnClickDoor3()
    {
        if (SLControl.chapternum >= 3)
        {
            SLControl.scenenum = 3;
            // Doors 3 and 4 only record the scene number and show the tip; no scene is loaded.
            tip.SetActive(true);
        }
    }
    public void OnClickDoor4()
    {
        if (SLControl.chapternum >= 4)
        {
            SLControl.scenenum = 4;
            tip.SetActive(true);
        }
    }

    public void OnClickReturnStartMenu()
    {
        SceneManager.LoadScene("sceneStartMenu");
    }
}
