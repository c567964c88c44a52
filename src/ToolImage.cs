/*
 * A pickable object in a room. Update hides it once its name is in SLControl.VanishedTools, so
 * picked objects stay gone after a reload. A click plays a sound and shows dialogue. It then adds
 * the object's item to the toolbar, or a combined item when all its parts are held, and finally
 * records and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolImage : MonoBehaviour {

    public GameObject ti;
    public string cnName;
    public string fileName;

    /// <summary>
    /// 0 or less means a plain pickup. 1 and 5 are the only part counts checkForCompound combines;
    /// any other count adds the item itself.
    /// </summary>
    public int numofexParts;
    public string ToolsPart1;
    public string ToolsPart2;
    public string ToolsPart3;
    public string ToolsPart4;
    public string ToolsPart5;
    public string ToolsTargetname;
    public string ToolsTargetCnName;
    public string ToolsTargetPicname;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (SLControl.VanishedTools.ContainsKey(this.name))
        {
            this.gameObject.SetActive(false);
        }
	}

    public void OnClickImage()
    {
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(5);

        GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(this.name);
        if (numofexParts <= 0)
        {
            ToolsBag.AddTool(ti.name, cnName, fileName);
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(ti.name);
        }
        else
        {
            // On success the parts have already been removed from the toolbar, and the target item
            // replaces them.
            if (checkForCompound())
            {
                ToolsBag.AddTool(ToolsTargetname, ToolsTargetCnName, ToolsTargetPicname);
            }
            else
            {
                ToolsBag.AddTool(ti.name, cnName, fileName);
            }
        }
        // The object's name becomes a key in VanishedTools, so Update hides it on later frames and
        // SaveFile stores it.
        ToolsBag.RemovedTools.Add(this.gameObject.name, this.gameObject);
        SLControl.VanishedTools.Add(this.name, false);
        ti.SetActive(false);
    }

    public bool checkForCompound()
    {
        if (numofexParts == 1)
        {
            if (ToolsBag.toolsname.Exists(ts => ts == ToolsPart1))
            { ToolsBag.RemoveTool(ToolsPart1); return true; }
        }
        else if (numofexParts == 5)
        {
            // All five parts must be held; otherwise none is removed and the item is added on its
            // own.
            if (ToolsBag.toolsname.Exists(ts => ts == ToolsPart1) && ToolsBag.toolsname.Exists(ts => ts == ToolsPart2) && ToolsBag.toolsname.Exists(ts => ts == ToolsPart3) && ToolsBag.toolsname.Exists(ts => ts == ToolsPart4) && ToolsBag.toolsname.Exists(ts => ts == ToolsPart5))
            {
                ToolsBag.RemoveTool(ToolsPart1); ToolsBag.RemoveTool(ToolsPart2); ToolsBag.RemoveTool(ToolsPart3); ToolsBag.RemoveTool(ToolsPart4); ToolsBag.RemoveTool(ToolsPart5);
                return true;
            }
        }


        return false;
    }
}
