/*
 * Controls a detail panel that can close itself or close its parent overlay. Awake guarantees a
 * CanvasGroup and makes the panel visible or hidden according to initTrue. Start deactivates the
 * panel when keystr is listed in SLControl.VanishedTools. Closing the parent writes one click,
 * plus the time elapsed since the matching stamp in AchievementsLoad.allgamestart, into
 * GameTime.gametimelist for each game not yet finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class ItemDetails : MonoBehaviour
{
    private string debuglog = "                                          点击图片消失：";
    public GameObject parent;
    public bool initTrue = false;
    public string keystr;

    void Awake()
    {
        // Added at runtime so the alpha and raycast settings below always have a target.
        if (this.GetComponent<CanvasGroup>() == null)
        {
            this.gameObject.AddComponent<CanvasGroup>();
        }
        if (!initTrue)
        {
            this.GetComponent<CanvasGroup>().alpha = 0f;
            this.GetComponent<CanvasGroup>().interactable = false;
            this.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        else
        {
            this.GetComponent<CanvasGroup>().alpha = 1f;
            this.GetComponent<CanvasGroup>().interactable = true;
            this.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }
    // Use this for initialization
    void Start() {
        if (keystr != null && keystr.Length > 0)
        {
            if (SLControl.VanishedTools.ContainsKey(keystr))
                this.gameObject.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update() {
        
    }
    
    public void OnClickItemDetailNoInteract()
    {
        debuglog += "触发！";
        this.GetComponent<CanvasGroup>().alpha = 0f;
        this.GetComponent<CanvasGroup>().interactable = false;
        this.GetComponent<CanvasGroup>().blocksRaycasts = false;
        this.gameObject.SetActive(false);
    }
    public void OnClickItemDetailBPD()
    {
        CanvasGroup canvasGroup = parent.GetComponent<CanvasGroup>();
        if (parent.name == "MobilePhone"&&!GameTime.gametimelist[10].gamestatus)
        {
            // Requires a start stamp under "PhoneLock". Duration is overwritten with the time
            // since that stamp, not added to.
            TimeSpan playTime = DateTime.Now - AchievementsLoad.allgamestart["PhoneLock"];
            GameTime.gametimelist[10].duration = (float)playTime.TotalSeconds;
            GameTime.gametimelist[10].clicks++ ;
        }
        if (parent.name == "Computer" && !GameTime.gametimelist[11].gamestatus)
        {
            TimeSpan playTime = DateTime.Now - AchievementsLoad.allgamestart["Computer"];
            GameTime.gametimelist[11].duration = (float)playTime.TotalSeconds;
            GameTime.gametimelist[11].clicks++;
        }
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0f;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            // A parent name matching a GAME member (case ignored) maps to list index value minus
            // one, so a member with value 3 updates entry 2. canvasGroup.name equals the parent's
            // name, so the start stamp is looked up under that same name.
            if(Enum.TryParse(parent.name,true,out GAME g))
            {
               int pos = (int)g;
                if (!GameTime.gametimelist[pos-1].gamestatus)
                {
                    TimeSpan playTime = DateTime.Now - AchievementsLoad.allgamestart[canvasGroup.name];
                    GameTime.gametimelist[pos-1].duration = (float)playTime.TotalSeconds;
                    GameTime.gametimelist[pos-1].clicks++;
                }
                
            }
                
        }
        parent.SetActive(false);
    }
}
