/*
 * Shows one of two objects according to the shared flag ToolsBag.mysteryissolved[stateKeystr], and
 * each click flips that flag and swaps which object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CgState2 : MonoBehaviour
{
    public GameObject state0Obj;
    public GameObject state1Obj;
    //0的时候是state0.1的时候是state1
    public string stateKeystr;
    public int yxnumber = -1;

    void Start()
    {
        // When the key is not yet present, the flag is created as false, and both objects keep the
        // active state they were given in the scene.
        if (stateKeystr != null && stateKeystr.Length > 0 && ToolsBag.mysteryissolved.ContainsKey(stateKeystr))
        {
            if (ToolsBag.mysteryissolved[stateKeystr] == true)
            {
                state1Obj.SetActive(true);
                state0Obj.SetActive(false);
            }
            else
            {
                state1Obj.SetActive(false);
                state0Obj.SetActive(true);
            }
        }
        else
        {
            ToolsBag.mysteryissolved[stateKeystr] = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickChangeState()
    {
        // Plays the sound at index yxnumber; MusicControl ignores indices outside its clip array,
        // so the default -1 plays nothing.
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(yxnumber);
        // The key must already exist here, and Start adds it when it is missing.
        if (ToolsBag.mysteryissolved[stateKeystr] == false)
        {
            ToolsBag.mysteryissolved[stateKeystr] = true;
            state1Obj.SetActive(true);
            state0Obj.SetActive(false);
        }
        else
        {
            ToolsBag.mysteryissolved[stateKeystr] = false;
            state1Obj.SetActive(false);
            state0Obj.SetActive(true);
        }
    }
}
