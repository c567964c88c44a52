/*
 * Toggles an arrow between 0 and 180 degrees, turning 2 degrees per fixed step, and tells the
 * roadCtrl on rctrl when a turn finishes: Left2Right after turning up, Right2Left after turning
 * back. roting holds the direction and doing marks a turn in progress.
 */
using UnityEngine;

public class jiantou : MonoBehaviour
{
    public bool roting;
    public bool doing;
    public GameObject rctrl;
    // Use this for initialization
    void Start()
    {
        if (ToolsBag.mysteryissolved["roadjiantou"])
        {
            this.gameObject.SetActive(true);
        }
    }

    void FixedUpdate()
    {
        
        // From 0 the arrow takes 90 steps to reach 180; the following step makes the roadCtrl call
        // and clears doing.
        if (doing&&roting&&this.transform.localEulerAngles.z<180) {
            this.transform.localEulerAngles = new Vector3(0, 0, this.transform.localEulerAngles.z+2);
        }
        else if (doing && roting)
        {
            rctrl.GetComponent<roadCtrl>().Left2Right();
            doing = false;
        }
        else if (doing && !roting&&this.transform.localEulerAngles.z >2)
        {
            this.transform.localEulerAngles = new Vector3(0, 0, this.transform.localEulerAngles.z - 2);
        }
        else if (doing && !roting)
        {
            rctrl.GetComponent<roadCtrl>().Right2Left();
            doing = false;
        }
    }

    public void OnClickStartRotate()
    {
        // Clicks during a turn are ignored; otherwise each click reverses the last direction and
        // plays sound 20.
        if (!roting && !doing)
        {
            GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(20);
            roting = true;
            doing = true;
        }
        else if (roting&&!doing)
        {
            GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(20);
            roting = false;
            doing = true;
        }
    }
}
