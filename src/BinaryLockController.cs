/*
 * Runs a four-switch binary lock panel. Each switch toggles one bit, and the switches are read as
 * a 4-bit number (weights 8, 4, 2, 1) after every toggle. When that number equals the next value
 * in the target sequence, the next lamp lights. When all six lamps are lit, the lock is marked
 * solved, the times go into entry 12 of the shared time list, and the panel hides itself. Reset
 * and Start both clear the bits, the progress and all sprites.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class BinaryLockController : MonoBehaviour
{
    [SerializeField]
    private Image[] lamps = new Image[6];

    [SerializeField]
    private Button[] switchs = new Button[4];

    [SerializeField]
    private Image lampActive;

    [SerializeField]
    private Image lampInactive;

    [SerializeField]
    private Image switchOn;

    [SerializeField]
    private Image switchOff;

    /// <summary>
    /// Holds one bit per switch, either 0 or 1, in the same order as switchs.
    /// </summary>
    private int[] data = new int[4];

    private int actives;

    /// <summary>
    /// These are the targets in the order they must be hit. The lamps array is indexed by the same
    /// progress counter, so it needs one lamp for each target.
    /// </summary>
    private int[] answer = new int[] { 4, 11, 5, 12, 3, 9 };

    void Start()
    {
        ResetData();
    }

    void Update()
    {

    }

    
    public void OnClickSwitch1()
    {
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);

        SwitchHandler(0);
    }

    public void OnClickSwitch2()
    {
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);

        SwitchHandler(1);
    }

    public void OnClickSwitch3()
    {
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);

        SwitchHandler(2);
    }

    public void OnClickSwitch4()
    {
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);

        SwitchHandler(3);
    }

    public void OnClickReset()
    {
        ResetData();
    }

    /// <summary>
    /// A toggle that misses the current target changes only the switch sprite. Lit lamps stay lit
    /// and progress never goes backwards.
    /// </summary>
    private void SwitchHandler(int id)
    {
        if (data[id] == 0)
        {
            data[id] = 1;
            switchs[id].GetComponent<Image>().sprite = switchOn.sprite;
        }
        else
        {
            data[id] = 0;
            switchs[id].GetComponent<Image>().sprite = switchOff.sprite;
        }

        // After the last target this guard stops further toggles from indexing past the end of
        // answer.
        if (actives < answer.Length)
        {
            // For example, for the first target 4, only the second switch may be on: 0*8 + 1*4 +
            // 0*2 + 0 = 4.
            if (Count() == answer[actives])
            {
                lamps[actives].sprite = lampActive.sprite;

                actives++;

                if (actives == answer.Length)
                {

                    ToolsBag.mysteryissolved["BinaryLock"] = true;
                    // The puzzle time counts from this lock's recorded start, and the scene time
                    // counts from the scene's start.
                    TimeSpan playTime = DateTime.Now - AchievementsLoad.allgamestart["BinaryLock"];

                    TimeSpan sceneTime = DateTime.Now - AchievementsLoad.allgamestart["Scene2Game"];
                    GameTime.gametimelist[12].duration = (float)playTime.TotalSeconds;
                    GameTime.gametimelist[12].clicks += 1;
                    GameTime.gametimelist[12].gamestatus = true;
                    GameTime.gametimelist[12].temptime = (float)sceneTime.TotalSeconds;

                    GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(1);
                    this.gameObject.SetActive(false);
                }

            }

        }
    }

    private int Count()
    {
        // For example, bits {1,0,1,1} give 8 + 0 + 2 + 1 = 11.
        return data[0] * 8 + data[1] * 4 + data[2] * 2 + data[3];
    }

    public void ReturnBack()
    {   

        // Once the lock is solved, leaving it does not overwrite the stored duration or click
        // count.
        if (!GameTime.gametimelist[12].gamestatus){
            TimeSpan playTime = DateTime.Now - AchievementsLoad.allgamestart["BinaryLock"];
            GameTime.gametimelist[12].duration = (float)playTime.TotalSeconds;
            GameTime.gametimelist[12].clicks += 1;
        }
        this.gameObject.SetActive(false);
    }

    private void ResetData()
    {
        actives = 0;

        // Replacing the array zeroes every bit, which matches the switchOff sprites set below.
        data = new int[4];

        for (int n = 0; n < lamps.Length; n++)
        {
            // Empty inspector slots are skipped rather than dereferenced.
            if (lamps[n])
            {
                lamps[n].sprite = lampInactive.sprite;
            }
        }

        for (int n = 0; n < switchs.Length; n++)
        {
            if (switchs[n])
            {
                switchs[n].GetComponent<Image>().sprite = switchOff.sprite;
            }
        }

    }
}
