/*
 * Hides this object once its tool has been dragged close enough, activates nextObj and records the
 * puzzle as solved in ToolsBag.mysteryissolved. Start skips the puzzle entirely when that record
 * already exists, and Update checks the selected tool's distance each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragTVASN : MonoBehaviour
{
    public string keytoolname;
    public string Uniquekey;
    public GameObject nextObj;
    public float distance = 8000;
    public int yxnumber = -1;
    // Start is called before the first frame update
    void Start()
    {
        // Activating nextObj here restores the solved state on load, because the Update branch
        // that normally does it never runs again.
        if ( Uniquekey != null && Uniquekey.Length > 0 
            && ToolsBag.mysteryissolved.ContainsKey(Uniquekey) 
            && ToolsBag.mysteryissolved[Uniquekey] == true ) 
        {
            if (nextObj)
            { 
                 nextObj.SetActive(true);  
            }
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // CalDis runs before RemoveTool, since it looks the tool up in ToolsBag.toolsname.
        if (ToolsBag.curTools == keytoolname && CalDis())
        {
            ToolsBag.dragging = false;
            ToolsBag.resetcurToolPos();
            ToolsBag.canload = false;
            nextObj.SetActive(true);
            ToolsBag.RemoveTool(keytoolname);
            // Setting this flag is what makes Start skip the puzzle next time.
            ToolsBag.mysteryissolved[Uniquekey] = true;
            GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(yxnumber);
            if (Uniquekey == "matongGame")
            {
                AchievementsLoad.myachievements["dredger"] = "true";
                MenuControl.info.SetActive(true);
                MenuControl.info.transform.Find("infotext").gameObject.GetComponent<Text>().text = " 恭喜您达成马桶疏通员成就！";
                Invoke("SetAlpha", 1.5f);
                // Saving happens only from chapter 1 onward.
                if (SLControl.chapternum >= 1)
                {
                    SLControl.SaveFile();
                    AchievementsLoad.SaveAchi();
                }
            }
            this.gameObject.SetActive(false);
        }
    }
    void SetAlpha()
    {
        MenuControl.info.SetActive(false);
    }
    
    bool CalDis()
    {
        if ( ToolsBag.toolsname.Contains(keytoolname) )
        {
            // The squared distance is compared directly, so 8000 means a radius of about 89 units:
            // an offset of (60, 60) gives 7200 and matches, while (70, 60) gives 8500 and does
            // not.
            if ( (ToolsBag.toolsList[ToolsBag.toolsname.IndexOf(keytoolname)].transform.localPosition - this.transform.localPosition).sqrMagnitude <= distance )
            {
                return true;
            }
        }
        return false;
    }
}
