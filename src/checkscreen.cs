/*
 * Scales the attached Canvas so a 1920x1080 layout fits the screen, using the smaller of the width
 * and height ratios and storing it in the static ratios. A button handler also clears SLControl's
 * two pause flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkscreen : MonoBehaviour
{
    // Start is called before the first frame update
    public static float ratios = 1;
    void Start()
    {
        // At exactly 1920x1080 nothing changes and ratios stays 1; at 1280x1024 the width ratio
        // 0.667 is below 0.948, so 0.667 is used.
        if (Screen.width != 1920 || Screen.height != 1080)
        {
            float ratiow = Screen.width / 1920f;
            float ratioh = Screen.height / 1080f;
            if (ratiow < ratioh)
            {
                gameObject.GetComponent<Canvas>().scaleFactor = ratiow;
                ratios = ratiow;
            }
            else
            {
                gameObject.GetComponent<Canvas>().scaleFactor = ratioh;
                ratios = ratioh;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnGUI()
    {
    }

    public void OnClickSetNeedPauseFalse()
    {
        SLControl.needPause = false;
        SLControl.needPauseKeyboard = false;
    }
}
