/*
 * Handles clicks on scene items in a room-based puzzle UI. Most handlers decide whether an item is
 * solved by looking up its name, or PicNameOfDetail, in ToolsBag.mysteryissolved. They then show a
 * detail image loaded from Resources, reveal the extra object, or switch to it as the current
 * room. Each passes a key to DialogControl.GetSelfWords on the object named "Canvas" so the
 * matching line is shown. The G variants also stamp start times in AchievementsLoad.allgamestart,
 * which ItemDetails and PCpassword later subtract to get play durations.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Item : MonoBehaviour{
    public bool adjustdialogposx = false;
    public string PicNameOfDetail;
    public GameObject ImageJustShowDetail;
    public GameObject extra;
    public GameObject thisScene;
    public string unlockToolsNeeded;
    string debuglog = "无交互图片显示次数:";
    /// <summary>
    /// When ImageJustShowDetail is set it must carry a ScaleEffect. Its clickObject becomes this
    /// item, whose position the zoom animation starts from.
    /// </summary>
    void Awake()
    {
        if (ImageJustShowDetail != null)
        {
            ImageJustShowDetail.GetComponent<ScaleEffect>().clickObject = gameObject;
        }
        
    }
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
    }
    public void OnClickImageJustTip()
    {
        if(adjustdialogposx)
            GameObject.Find("Canvas").GetComponent<DialogControl>().MoveRight();
        // The test reduces to "not marked solved": a missing key and a false value both let the
        // item speak, so a solved item goes silent.
        if (ToolsBag.mysteryissolved.ContainsKey(this.name) && !ToolsBag.mysteryissolved[this.name] || !ToolsBag.mysteryissolved.ContainsKey(this.name))
        {
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(this.name);
        }
        
    }
    public void OnClickImageTipBeforeSuccess()
    {
        // Same unsolved test, but keyed by PicNameOfDetail while the spoken key is still this
        // item's own name.
        if (ToolsBag.mysteryissolved.ContainsKey(PicNameOfDetail) && !ToolsBag.mysteryissolved[PicNameOfDetail] || !ToolsBag.mysteryissolved.ContainsKey(PicNameOfDetail))
        {
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(this.name);
        }

    }
    public void OnClickItemJustShowDetail()
    {
        debuglog += "jsd/";
        // An empty path is only logged; the handler still continues and tries to load it.
        if (PicNameOfDetail == null || PicNameOfDetail.Length == 0)
        {
            debuglog += "无路径调用  ";
        }
        ImageJustShowDetail.SetActive(true);
        // Resources.Load yields null when no Sprite exists at that path, so Instantiate throws.
        // The catch only logs, and the Image is then given a null sprite.
        var asset = Resources.Load(PicNameOfDetail, typeof(Sprite));
        Sprite sprite = null;
        try
        {
            sprite = UnityEngine.Object.Instantiate(asset) as Sprite;
        }
        catch (Exception ex) {
            debuglog += "加载图片资源失败！";
        }
        ImageJustShowDetail.GetComponent<Image>().sprite = sprite;
        if(ImageJustShowDetail.GetComponent<CanvasGroup>()!=null)
        {
            ImageJustShowDetail.GetComponent<CanvasGroup>().alpha = 1;
            ImageJustShowDetail.GetComponent<CanvasGroup>().blocksRaycasts = true;
            ImageJustShowDetail.GetComponent<CanvasGroup>().interactable = true;
        }
        // The dialog key here is the image path, not the item name.
        GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(PicNameOfDetail);
    }
    public void OnClickItemJSDG()
    {
        debuglog += "jsdg/";
        if (PicNameOfDetail == null||PicNameOfDetail.Length==0)
        {
            debuglog += "无路径调用  ";
        }
        ImageJustShowDetail.SetActive(true);
        // Starts the detail at zero scale so it stays invisible until something scales it up.
        // Unlike the handler above, this one expects a CanvasGroup to be present.
        ImageJustShowDetail.transform.localScale= new Vector3(0, 0, 0);
        ImageJustShowDetail.GetComponent<CanvasGroup>().alpha = 1;
        ImageJustShowDetail.GetComponent<CanvasGroup>().interactable = true;
        ImageJustShowDetail.GetComponent<CanvasGroup>().blocksRaycasts = true;
        var asset = Resources.Load(PicNameOfDetail, typeof(Sprite));
        Sprite sprite = null;
        try
        {
            sprite = UnityEngine.Object.Instantiate(asset) as Sprite;
        }
        catch (Exception ex)
        {
            debuglog += "加载图片资源失败！";
        }
        ImageJustShowDetail.GetComponent<Image>().sprite = sprite;
        GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(PicNameOfDetail);
    }
    public void OnClickItemShowExtra()
    {
        
        // Three cases. A set PicNameOfDetail that is solved reveals extra. One that is unsolved
        // only speaks extra.name plus "fail", so for an extra named Drawer the key is
        // "Drawerfail". An empty one reveals extra unconditionally. The indexer expects the key to
        // exist already.
        if (PicNameOfDetail != null && PicNameOfDetail.Length > 0 && ToolsBag.mysteryissolved[PicNameOfDetail]) {
            extra.SetActive(true);
            if (extra.GetComponent<CanvasGroup>() != null)
            {
                extra.GetComponent<CanvasGroup>().alpha = 1;
                extra.GetComponent<CanvasGroup>().interactable = true;
                extra.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(extra.name);
        }
            
        else if (PicNameOfDetail != null && PicNameOfDetail.Length > 0 && !ToolsBag.mysteryissolved[PicNameOfDetail])
        {
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(extra.name+"fail");
        }
        else if (PicNameOfDetail == null || PicNameOfDetail.Length <= 0)
        {
            extra.SetActive(true);
            if (extra.GetComponent<CanvasGroup>() != null)
            {
                extra.GetComponent<CanvasGroup>().alpha = 1;
                extra.GetComponent<CanvasGroup>().interactable = true;
                extra.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(extra.name);
        }
    }
    public void OnClickItemShowExtraG()
    {
       
        if (PicNameOfDetail != null && PicNameOfDetail.Length > 0 && ToolsBag.mysteryissolved[PicNameOfDetail])
        {

            // Collapsed to zero scale before activation so it opens invisible.
            extra.transform.localScale=new Vector3(0, 0,1);
            extra.SetActive(true);
            // Records when this game was opened. For "Computer" the stamp is only written while
            // entry 11's click count is 0, so reopening after a failed try keeps the first start
            // time. Other names are restamped on every open.
            if (AchievementsLoad.allgamestart.ContainsKey(extra.name))
            {
                if (extra.name == "Computer" && GameTime.gametimelist[11].clicks == 0)
                    AchievementsLoad.allgamestart[extra.name] = DateTime.Now;
                else if (extra.name != "Computer")
                    AchievementsLoad.allgamestart[extra.name] = DateTime.Now;
            }
            if (extra.GetComponent<CanvasGroup>() != null)
            {
                extra.GetComponent<CanvasGroup>().alpha = 1;
                extra.GetComponent<CanvasGroup>().interactable = true;
                extra.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(extra.name);
        }

        else if (PicNameOfDetail != null && PicNameOfDetail.Length > 0 && !ToolsBag.mysteryissolved[PicNameOfDetail])
        {
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(extra.name + "fail");
        }
        else if (PicNameOfDetail == null || PicNameOfDetail.Length <= 0)
        {
            if (AchievementsLoad.allgamestart.ContainsKey(extra.name))
            {
                // Same rule as above, with "PandaGame" guarded by entry 3's click count.
                if (extra.name == "PandaGame" && GameTime.gametimelist[3].clicks == 0)
                    AchievementsLoad.allgamestart[extra.name] = DateTime.Now;
                else if (extra.name != "PandaGame")
                    AchievementsLoad.allgamestart[extra.name] = DateTime.Now;
            }
            extra.transform.localScale = new Vector3(0, 0, 1);
            extra.SetActive(true);
            if (extra.GetComponent<CanvasGroup>() != null)
            {
                extra.GetComponent<CanvasGroup>().alpha = 1;
                extra.GetComponent<CanvasGroup>().interactable = true;
                extra.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(extra.name);
        }
    }
    public void OnClickItemChangeScene()
    {
        // A solved or absent requirement switches rooms: the fade starts, extra becomes active,
        // the current room object is hidden, and ToolsBag.curRoom takes extra's name. An unsolved
        // requirement only speaks this item's line.
        if (PicNameOfDetail != null && PicNameOfDetail.Length > 0 && ToolsBag.mysteryissolved[PicNameOfDetail])
        {
            fadeinout.instance.fadeinset();


            extra.SetActive(true);
            thisScene.SetActive(false);
            ToolsBag.curRoom = extra.name;
        }
        else if (PicNameOfDetail == null || PicNameOfDetail.Length <= 0)
        {
            fadeinout.instance.fadeinset();
            extra.SetActive(true);
            thisScene.SetActive(false);
            ToolsBag.curRoom = extra.name;
        }

        else
        {
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(this.name);
        }
    }
    public void OnClickCheckForTools()
    {
        // IndexOf returns -1 when the needed tool isn't in the bag. Additive loading keeps the
        // current scene loaded underneath.
        if(ToolsBag.toolsname.IndexOf(unlockToolsNeeded)>=0)
            SceneManager.LoadScene("ScenePintu", LoadSceneMode.Additive);
    }
    public void OnClickShowMap()
    {
        // Closes the menu through extra's MenuControl, so extra must carry one, then plays sound
        // effect 16.
        extra.GetComponent<MenuControl>().OnClickButtonCloseMenu();
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(16);
    }
}
