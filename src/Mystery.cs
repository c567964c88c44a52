/*
 * Makes a puzzle spot that is solved by dragging one tool from ToolsBag onto it. Start restores
 * saved progress: when GameName is already solved it hides itself, reveals mysteryNext and may
 * hide thingsNeedVanish. Update checks each frame whether the dragged tool is keyToolname and lies
 * within 100 units. If so it ends the drag, consumes the tool, shows mysteryNext, plays a sound,
 * may hand out its own ToolImage, marks GameName solved and deactivates itself and mysterySelf.
 * One path needs no prerequisite; the other needs PreGameNeeded in the bag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Mystery : MonoBehaviour {
    // Use this for initialization
    public bool SelfNeedVanish = true;
    public string keyToolname;
    public GameObject mysterySelf;
    public GameObject mysteryNext;
    public GameObject thingsNeedVanish;
    public string PreGameNeeded;
    public string GameName;
    public int yxmusicNumber = -1;
    public bool istool;
    void Start () {
        // Hidden first, so the next stage appears only once this puzzle is found solved below or
        // is solved by a drop.
        if (mysteryNext != null)
            mysteryNext.SetActive(false);
        if (GameName != null && GameName.Length > 0&&ToolsBag.mysteryissolved.ContainsKey(GameName) && ToolsBag.mysteryissolved[GameName])
        {
            if(mysteryNext)
              mysteryNext.SetActive(true);
            this.gameObject.SetActive(false);
        }
        if ((PreGameNeeded == null || PreGameNeeded.Length == 0) && GameName != null && GameName.Length > 0 && ToolsBag.mysteryissolved.ContainsKey(GameName) && ToolsBag.mysteryissolved[GameName])
        {
            this.gameObject.SetActive(false);
            if(thingsNeedVanish!=null)
                thingsNeedVanish.SetActive(false);
        }
        else if (PreGameNeeded != null && PreGameNeeded.Length > 0 && ToolsBag.toolsname != null && ToolsBag.toolsname.Contains(PreGameNeeded) && GameName != null && GameName.Length > 0 && ToolsBag.mysteryissolved.ContainsKey(GameName) && ToolsBag.mysteryissolved[GameName])
        {
            this.gameObject.SetActive(false);
            if (thingsNeedVanish != null)
                thingsNeedVanish.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (PreGameNeeded == null || PreGameNeeded.Length == 0)
        {
            if (ToolsBag.curTools == keyToolname)
            {
                // toolsList and toolsname run in parallel, so the name's index picks the tool's
                // object. A squared distance of 10000 means the tool is within 100 units.
                if ((ToolsBag.toolsList[ToolsBag.toolsname.IndexOf(keyToolname)].transform.localPosition - this.transform.localPosition).sqrMagnitude <= 10000)
                {
                    ToolsBag.dragging = false;
                    ToolsBag.resetcurToolPos();
                    // Only this no-prerequisite path clears ToolsBag.canload.
                    ToolsBag.canload = false;
                    if(mysteryNext!=null)
                    {
                        mysteryNext.SetActive(true);
                        CanvasGroup canvasGroup= mysteryNext.GetComponent<CanvasGroup>();
                        if (canvasGroup != null)
                        {
                            canvasGroup.alpha = 1f;
                            canvasGroup.blocksRaycasts = true;
                            canvasGroup.interactable = true;
                        }
                    }
                    ToolsBag.RemoveTool(keyToolname);
                    
                    GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(yxmusicNumber);
                    ToolsBag.curTools = "";
                    // Puzzles flagged istool become a bag entry built from their ToolImage name,
                    // cnName and fileName.
                    if (istool)
                    {
                        ToolImage toolImage = this.GetComponent<ToolImage>();
                        if(toolImage!=null)
                            ToolsBag.AddTool(toolImage.name, toolImage.cnName, toolImage.fileName);
                    }
  
                    ToolsBag.mysteryissolved[GameName] = true;
                    this.gameObject.SetActive(false);
                    mysterySelf.SetActive(false);
                    // Returns so the prerequisite block below is not evaluated again in the frame
                    // that solved the puzzle.
                    return;
                }
            }
        }

        // Differs from the path above in order: the solved flag and mysterySelf are set before the
        // sound and tool grant, and canload is left unchanged.
        if (ToolsBag.toolsname.Contains(PreGameNeeded) == true)
        {
            if (ToolsBag.curTools == keyToolname)
            {
                if ((ToolsBag.toolsList[ToolsBag.toolsname.IndexOf(keyToolname)].transform.localPosition - this.transform.localPosition).sqrMagnitude <= 10000)
                {
                    ToolsBag.dragging = false;
                    ToolsBag.resetcurToolPos();
                    if (mysteryNext != null)
                    {
                        mysteryNext.SetActive(true);
                        CanvasGroup canvasGroup = mysteryNext.GetComponent<CanvasGroup>();
                        if (canvasGroup != null)
                        {
                            canvasGroup.alpha = 1f;
                            canvasGroup.blocksRaycasts = true;
                            canvasGroup.interactable = true;
                        }
                    }
                    ToolsBag.RemoveTool(keyToolname);
                    ToolsBag.mysteryissolved[GameName]=true;
                    mysterySelf.SetActive(false) ;
                    GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(yxmusicNumber);
                    ToolsBag.curTools = "";
                    if (istool)
                    {
                        ToolImage toolImage = this.GetComponent<ToolImage>();
                        if (toolImage != null)
                            ToolsBag.AddTool(toolImage.name, toolImage.cnName, toolImage.fileName);
                    }
                    this.gameObject.SetActive(false);
                }
            }
        }
	}
}
