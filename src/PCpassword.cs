/*
 * Runs the computer login screen. Start replaces any inspector value of passwords, and the Enter
 * button compares the Text contents with it exactly. A match marks "Computer" solved, adds the
 * time since the "Computer" and "Scene2Game" stamps to entry 11 of GameTime.gametimelist, and
 * swaps the login part for the desktop. A miss counts a click and shows the error object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class PCpassword : MonoBehaviour {
    // Use this for initialization
    public string passwords;
    public Text txt;
    public GameObject desktop;
    public GameObject inputerror;
    public GameObject loginpart;
    void Start () {
        passwords = "10020625";
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the desktop showing whenever "Computer" is marked solved, such as when the panel
		// is opened again after logging in.
		if(ToolsBag.mysteryissolved.ContainsKey("Computer")&&ToolsBag.mysteryissolved["Computer"])
        {
            inputerror.SetActive(false);
            loginpart.SetActive(false);
            desktop.SetActive(true);
        }
	}
    public void OnClickButtonEnter()
    {
        if (txt.text == passwords)
        {
            ToolsBag.PCLocked = false;
            ToolsBag.mysteryissolved["Computer"] = true;
            // Needs the "Computer" stamp that Item.OnClickItemShowExtraG writes when an extra
            // named Computer opens.
            TimeSpan playTime = DateTime.Now - AchievementsLoad.allgamestart["Computer"];
            TimeSpan sceneTime = DateTime.Now - AchievementsLoad.allgamestart["Scene2Game"];
            GameTime.gametimelist[11].duration += (float)playTime.TotalSeconds;
            GameTime.gametimelist[11].clicks ++ ;
            GameTime.gametimelist[11].gamestatus = true;
            GameTime.gametimelist[11].temptime += (float)sceneTime.TotalSeconds;
            inputerror.SetActive(false);
            desktop.SetActive(true);
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(desktop.name);
            loginpart.SetActive(false);
        }
        else
        {
            GameTime.gametimelist[11].clicks++;
            inputerror.SetActive(true);
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords("passwordwrong");
        }
    }
}
