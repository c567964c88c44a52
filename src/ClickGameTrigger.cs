/*
 * Hides a clickable object once the puzzle named gameName is flagged solved in
 * ToolsBag.mysteryissolved, and on click opens that puzzle's panel gameobj. Before opening, it
 * stamps a start time in AchievementsLoad.allgamestart and asks the DialogControl on Canvas for
 * the line keyed by this object's name. Start hides the object at load, and Update keeps hiding it
 * whenever another script later sets the flag true.
 */
using System;
using UnityEngine;
/*
点击触发游戏的trigger
属性：
游戏名字，怎么触发
*/
public class ClickGameTrigger : MonoBehaviour
{
    public string gameName;
    public GameObject gameobj;
    /// <summary>
    /// When true, OnClickStartGame sets gameobj's scale to zero before activating it.
    /// </summary>
    public bool needscale;
    public bool needvanish = true;//游戏完成后消失吗

    void Start()
    {
        if (this.gameName != null)
        {
            if (gameName.Length > 0 && ToolsBag.mysteryissolved.ContainsKey(gameName))
            {
                if (ToolsBag.mysteryissolved[gameName] == true)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so the trigger disappears in the same frame the flag becomes
        // true, wherever that happens.
        if (ToolsBag.mysteryissolved.ContainsKey(this.gameName))
        {
            if (ToolsBag.mysteryissolved[this.gameName])
            {
                gameObject.SetActive(false);
            }
        }
    }

    //点击开始游戏
    public void OnClickStartGame()
    {
        // Nothing happens if gameName is not a key or the puzzle is already solved.
        if (ToolsBag.mysteryissolved.ContainsKey(this.gameName))
        {
            if (ToolsBag.mysteryissolved[this.gameName] == false)
            {//没打完游戏
                //开始游戏计时
                if (AchievementsLoad.allgamestart.ContainsKey(this.gameName))
                {
                    // BinaryLock and GuitarGame get a new start time only while the click count of
                    // their GameTime entry (index 12 or 13) is zero; every other game listed in
                    // allgamestart is re-stamped on each open.
                    if (this.gameName == "BinaryLock" && GameTime.gametimelist[12].clicks == 0)
                    {
                        AchievementsLoad.allgamestart[this.gameName] = DateTime.Now;
                    }
                    else if (this.gameName == "GuitarGame" && GameTime.gametimelist[13].clicks == 0)
                    {
                        AchievementsLoad.allgamestart[this.gameName] = DateTime.Now;
                    }
                    else if (this.gameName != "GuitarGame" && this.gameName != "BinaryLock")
                    {
                        AchievementsLoad.allgamestart[this.gameName] = DateTime.Now;
                    }
                }

                //开始游戏
                GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(this.name);
                // The panel is activated at zero scale in this case.
                if (this.needscale)
                {
                    this.gameobj.transform.localScale = new Vector3(0, 0, 0);
                }
                this.gameobj.SetActive(true);
            }
        }
    }
    //点击开始游戏G
    public void OnClickStartGameG()
    {
        // Unlike OnClickStartGame, the scale is zeroed every time, even when the puzzle is solved
        // and the panel is not opened.
        this.gameobj.transform.localScale = new Vector3(0, 0, 0);
        if (ToolsBag.mysteryissolved.ContainsKey(this.gameName))
        {
            if (ToolsBag.mysteryissolved[this.gameName] == false)
            {//没打完游戏
                //开始游戏计时
                if (AchievementsLoad.allgamestart.ContainsKey(this.gameName))
                {
                    if (this.gameName == "BinaryLock" && GameTime.gametimelist[12].clicks == 0)
                    {
                        AchievementsLoad.allgamestart[this.gameName] = DateTime.Now;
                    }
                    else if (this.gameName == "GuitarGame" && GameTime.gametimelist[13].clicks == 0)
                    {
                        AchievementsLoad.allgamestart[this.gameName] = DateTime.Now;
                    }
                    else if (this.gameName != "GuitarGame" && this.gameName != "BinaryLock")
                    {
                        AchievementsLoad.allgamestart[this.gameName] = DateTime.Now;
                    }
                }

                //开始游戏
                GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(this.name);
                if (this.needscale)
                {
                    this.gameobj.transform.localScale = new Vector3(0, 0, 0);
                }
                this.gameobj.SetActive(true);
            }
        }
    }
}
