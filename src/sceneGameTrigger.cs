/*
 * Opens a minigame scene additively when the required tool is dragged onto this object. Start and
 * Update hide the object once gameFinishedName is solved, and Update also removes the tool from
 * the bag. While the tool is in range and preGameNeeded is met, Update ends the drag, adjusts
 * music and stamps start times. It then loads sceneName once, guarded by ToolsBag.hadloadscene,
 * deactivates the canvas and optionally hides itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class sceneGameTrigger : MonoBehaviour {
        public string toolneededName = "";
        /// <summary>
        /// Compared against a squared distance, so 8000 allows about 89.4 units.
        /// </summary>
        public float JDis = 8000;
        public string gameFinishedName="";
        public string sceneName="";
        public string preGameNeeded = "";
        public bool thisNeedVanish = true;
        public bool toolNeedVanish = true;
        public bool needvanishAftersuccess = true;
        public int bgmusicNum = -1;
        public int yxmusicNum = -1;
        
    // Use this for initialization
    void Start () {
        if (thisNeedVanish)
        {
            if (gameFinishedName != null && gameFinishedName.Length > 0&& ToolsBag.mysteryissolved.ContainsKey(gameFinishedName) && ToolsBag.mysteryissolved[gameFinishedName])
            {
                this.gameObject.SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        // While solved and still active this runs every frame. With needvanishAftersuccess the
        // object deactivates, so Update stops after this frame.
        if (ToolsBag.mysteryissolved.ContainsKey(gameFinishedName) && ToolsBag.mysteryissolved[gameFinishedName])
        {
            if (needvanishAftersuccess)
                this.gameObject.SetActive(false);
            CanvasGroup cg = this.GetComponent<CanvasGroup>();
            if (cg != null)
            {
                cg.alpha = 0f;
                cg.blocksRaycasts =false;
                cg.interactable = false;
            }
            if (toolNeedVanish)
            {
                ToolsBag.RemoveTool(toolneededName);
            }
        }
        
        if (ToolsBag.curTools == this.toolneededName)
        {
            if (CalDis())
            {
                // An empty preGameNeeded means no prerequisite; otherwise that game must be solved.
                // preGameNeeded must be non-null here; null throws at .Length.
                if (preGameNeeded.Length == 0 || (ToolsBag.mysteryissolved.ContainsKey(preGameNeeded) && ToolsBag.mysteryissolved[preGameNeeded]))
                {
                    ToolsBag.dragging = false;
                    ToolsBag.resetcurToolPos();
                    // A negative bgmusicNum stops the "BGM" source, and a negative yxmusicNum
                    // plays no effect.
                    if (bgmusicNum < 0)
                    {
                        GameObject.Find("BGM").GetComponent<AudioSource>().Stop();
                    }
                    if (yxmusicNum >= 0)
                    {
                        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(yxmusicNum);
                    }
                    // hadloadscene keeps the scene from loading again on every frame the tool
                    // stays in range.
                    if (!ToolsBag.hadloadscene)
                    {
                            // The Pintu stamp is written only while entry 4 has no clicks, keeping
                            // the first start time. NinjiaGame is restamped on each load.
                            if(sceneName=="scenePintu"&&GameTime.gametimelist[4].clicks==0)
                            {
                                AchievementsLoad.allgamestart["Pintu"] = System.DateTime.Now;
                            }
                            if(sceneName=="sceneNinjiaGame")
                            {
                                AchievementsLoad.allgamestart["NinjiaGame"] = System.DateTime.Now;
                            }
                        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
                        ToolsBag.hadloadscene = true;
                        ToolsBag.ActivateCanvas(false);
                    }
                    if (thisNeedVanish)
                    {
                        this.gameObject.SetActive(false);
                        CanvasGroup cg = this.GetComponent<CanvasGroup>();
                        if (cg != null)
                        {
                            cg.alpha = 0;
                            cg.blocksRaycasts = false;
                            cg.interactable = false;
                        }
                    }

                }
            }
        }
	}
    bool CalDis()
    {
        // toolsname and toolsList share positions, so the tool's index picks its object. A tool
        // not in the bag is never in range.
        if (ToolsBag.toolsname.Contains(toolneededName))
        {
            if ((ToolsBag.toolsList[ToolsBag.toolsname.IndexOf(toolneededName)].transform.localPosition - this.transform.localPosition).sqrMagnitude <= JDis)
            {
                return true;
                
            }
            else
            {
                return false;
            }
               
        }

        else
        {
            return false;
        }
    }
    public void OnClickShowTips()
    {
        GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords( this.name);
    }
    public void OnClickJustLoadScene()
    {
        // Loads without checking or setting hadloadscene and without touching the canvas.
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }
}
