/*
 * Opens an exit confirmation window when Escape is pressed twice within timdur seconds; confirming
 * saves progress, sends game times to the server and quits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InputButtonDeal : MonoBehaviour
{
    public float lasttime = 0.0f;
    private bool firsttime = false;
    public float timdur = 0.6f;
    private bool opened = false;
    public GameObject exitwindow;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The first press records its time and arms the double press.
        if (Input.GetKeyDown(KeyCode.Escape) && firsttime == false && opened == false)
        {
            this.lasttime = Time.time;
            this.firsttime = true;
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape) && opened == false && firsttime == true && Time.time - lasttime < timdur)
        {
            this.opened = true;
            exitwindow.SetActive(true);
            return;
        }
        // A second press that comes too late disarms instead of opening, so the next press starts
        // a new pair.
        if (Input.GetKeyDown(KeyCode.Escape) && opened == false && firsttime == true && Time.time - lasttime >= timdur)
        {
            this.firsttime = false; 
            lasttime = 0.0f;
            return;
        }
    }
    public void OnClickExitYes()
    {
        // Any exception from the saves or server calls is swallowed, and the finally block still
        // quits and resets.
        try
        {
            SLControl.WriteCnBack();
            AchievementsLoad.SaveAchi();
            SLControl.SaveFile();

            Client.Client.commitGameData(GameTime.gametimelist);
            Client.Client.quit();

        }
        catch (Exception)
        {
        }
        finally
        {
            Application.Quit();
            // The reset matters where Application.Quit does not end the process, as in the Unity
            // editor.
            this.firsttime = false;
            this.opened = false;
            exitwindow.SetActive(false);
            lasttime = 0.0f;
        }
    }
    public void OnClickExitCancel()
    {
        this.exitwindow.SetActive(false);
        this.opened = false;
        this.firsttime = false;
        this.lasttime = 0.0f;
    }
}
