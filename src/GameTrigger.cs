/*
 * Opens a mini-game when the matching tool is used on this trigger. The trigger fires on a click,
 * on a pointer enter or on a 2D collision, and it loads GameSceneName additively while switching
 * off the ToolsBag camera and canvas. Update hides the trigger once ToolsBag.mysteryissolved marks
 * GameName as solved. When Needvanish is set, Update also swaps parent for nextParent and plays
 * sound 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameTrigger : MonoBehaviour
{
    public string unlockGameTriggerName;
    public bool Needvanish = true;

    public string GameName;
    public string GameSceneName;
    public bool toolneedvanish;
    public int yxmusicnumber = -1;
    public float distanceJudge;
    public GameObject game;
    public GameObject parent;
    public GameObject nextParent;

    // Start is called before the first frame update
    void Start()
    {
        // These assignments overwrite any values set in the Inspector.
        yxmusicnumber = -1;
        distanceJudge = 8000f;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameName != null && GameName.Length > 0 
            && ToolsBag.mysteryissolved.ContainsKey(GameName) 
            && ToolsBag.mysteryissolved[GameName] == true )
        {
            this.gameObject.SetActive(false);
        }
        // SetActive(false) above does not end this call, so on the frame the game is solved this
        // block still runs. In that frame it plays the sound and swaps the parents.
        if ( Needvanish && GameName.Length>0 && ToolsBag.mysteryissolved[GameName] )
        {
            GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(1);
            this.gameObject.SetActive(false);
            if (parent)
            {
                parent.SetActive(false);
            }
            if (nextParent)
            { 
                nextParent.SetActive(true);
            }
        }
    }
    public void OnClickCheckForTools()
    {
        // The tool must be in the bag and also be the selected one. Otherwise the dialog shows
        // text keyed by this object's name.
        if ( ToolsBag.toolsname.IndexOf(unlockGameTriggerName) >= 0
            && ToolsBag.curTools == unlockGameTriggerName )
        {
            if (yxmusicnumber >= 0)
            {
                GameObject.Find("BGM").GetComponent<AudioSource>().Stop();
            }
            SceneManager.LoadScene(GameSceneName, LoadSceneMode.Additive);
            ToolsBag.ActivateCamera(false);
            ToolsBag.ActivateCanvas(false);
        }
        else
        {
            GameObject.Find("Canvas").GetComponent<DialogControl>().GetSelfWords(this.name);
        }
    }
    public void OnClickJustStartGame()
    {
        // A start time is recorded only for games already listed in allgamestart, and no new keys
        // are added.
        if (AchievementsLoad.allgamestart.ContainsKey(GameName))
        {
            AchievementsLoad.allgamestart[GameName] = DateTime.Now;
        }
        game.transform.localScale = new Vector3(0f, 0f, 1f);
        game.SetActive(true);
        // Resetting the CanvasGroup makes a game panel that was faded or locked earlier visible
        // and clickable again.
        if (game.GetComponent<CanvasGroup>() != null)
        {
            game.GetComponent<CanvasGroup>().alpha = 1;
            game.GetComponent<CanvasGroup>().blocksRaycasts = true;
            game.GetComponent<CanvasGroup>().interactable = true;
        }

    }
    
    public void OnClickJustVanishParent()
    {
        parent.SetActive(false);
    }
    public void OnClickJustVanishNextParent()
    {
        nextParent.SetActive(false);
    }
    public void OnClickJustLoadScene()
    {
        SceneManager.LoadScene(GameSceneName, LoadSceneMode.Additive);
        ToolsBag.ActivateCamera(false);
        ToolsBag.ActivateCanvas(false);
    }
    public void OnPointerEnter()
    {
        // This trigger fires only while the matching tool is being dragged. Unlike the click path,
        // it removes the tool from the bag when toolneedvanish is set.
        if (ToolsBag.curTools == unlockGameTriggerName && ToolsBag.dragging)
        {
            if (yxmusicnumber >= 0)
            {
                GameObject.Find("BGM").GetComponent<AudioSource>().Stop();
            }
            if (toolneedvanish)
            {
                ToolsBag.RemoveTool(unlockGameTriggerName);
            }
            SceneManager.LoadScene(GameSceneName, LoadSceneMode.Additive);
            ToolsBag.ActivateCamera(false);
            ToolsBag.ActivateCanvas(false);
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (ToolsBag.curTools == unlockGameTriggerName && ToolsBag.dragging)
        {
            if (yxmusicnumber >= 0)
            {
                GameObject.Find("BGM").GetComponent<AudioSource>().Stop();
            }
            if (toolneedvanish)
            {
                ToolsBag.RemoveTool(unlockGameTriggerName);
            }
            SceneManager.LoadScene(GameSceneName, LoadSceneMode.Additive);
            ToolsBag.ActivateCamera(false);
            ToolsBag.ActivateCanvas(false);
        }
    }
}
