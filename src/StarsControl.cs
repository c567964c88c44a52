/*
 * Runs the feedback questionnaire. Two rows of five stars set a star rating (gamestars) and a
 * difficulty rating, a text box takes suggestions of up to 100 characters, and UpLoad sends the
 * data through Client.Client.commitQstnaire. Update keeps the length limit, the character counter
 * and the warning in step with the current state every frame. Cancel clears the ratings and the
 * text in qsd and hides the panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class StarsControl : MonoBehaviour
{
    public QstnaireData qsd;
    public GameObject[] yellowstars1;
    public GameObject[] yellowstars2;
    public Text txt;
    public Text warning;
    public GameObject successtip;
    public GameObject others;
    public GameObject loadingp;
    public GameObject inputfield;
    public GameObject wordstip;
    // Start is called before the first frame update
    void Start()
    {
        // Both ratings start at 0, which UpLoad treats as unanswered.
        qsd = new QstnaireData();
        qsd.gamestars = 0;
        qsd.gamediffculties = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Text longer than 100 characters is cut back by writing its first 100 characters into the
        // InputField; for example, 130 characters become 100.
        if (txt.text.Length > 100)
        {
            inputfield.GetComponent<InputField>().text = txt.text.Substring(0,100);
        }
        wordstip.GetComponent<Text>().text = "(字数：" + txt.text.Length + "/100)";
        // The warning hides by itself once both ratings are at least 1.
        if (warning.gameObject.activeSelf && qsd.gamediffculties >= 1 && qsd.gamestars >= 1)
        {
            warning.gameObject.SetActive(false);
        }
    }

    public void UpLoad()
    {
        // If either rating is still 0, the upload is blocked, the warning shows and nothing is
        // sent.
        if (qsd.gamediffculties < 1 || qsd.gamestars < 1)
        {
            warning.gameObject.SetActive(true);
        }
        else
        {
            qsd.suggesstionsdetails = txt.text;
            // Local time as text in year-month-day hour:minute:second form, using a 24-hour clock.
            qsd.uploadtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Client.Client.commitQstnaire(qsd);
            others.SetActive(false);
            successtip.SetActive(true);
        }
    }

    public void OnClickCancel()
    {
        // Both star arrays must hold at least five entries.
        for (int i = 0; i < 5; i++)
        {
            yellowstars1[i].SetActive(false);
            yellowstars2[i].SetActive(false);
        }
        warning.gameObject.SetActive(false);
        qsd.suggesstionsdetails = "";
        qsd.gamediffculties = 0;
        qsd.gamestars = 0;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each of OnClickgray1 to OnClickgray5 sets gamestars to its number N, lights the first N
    /// stars of row one and darkens the rest. With N of 3, stars 0 to 2 are on and stars 3 and 4
    /// are off.
    /// </summary>
    public void OnClickgray1()
    {
        qsd.gamestars = 1;
        for (int i = 0; i < 1; i++)
        {
            yellowstars1[i].SetActive(true);
        }
        for (int i = 1; i < 5; i++)
        {
            yellowstars1[i].SetActive(false);
        }
    }
    public void OnClickgray2()
    {
        qsd.gamestars = 2;
        for (int i = 0; i < 2; i++)
        {
            yellowstars1[i].SetActive(true);
        }
        for (int i = 2; i < 5; i++)
        {
            yellowstars1[i].SetActive(false);
        }
    }
    public void OnClickgray3()
    {
        qsd.gamestars = 3;
        for (int i = 0; i < 3; i++)
        {
            yellowstars1[i].SetActive(true);
        }
        for (int i = 3; i < 5; i++)
        {
            yellowstars1[i].SetActive(false);
        }
    }
    public void OnClickgray4()
    {
        qsd.gamestars = 4;
        for (int i = 0; i < 4; i++)
        {
            yellowstars1[i].SetActive(true);
        }
        for (int i = 4; i < 5; i++)
        {
            yellowstars1[i].SetActive(false);
        }
    }
    public void OnClickgray5()
    {
        qsd.gamestars = 5;
        for (int i = 0; i < 5; i++)
        {
            yellowstars1[i].SetActive(true);
        }
        // The loop starts at 5, so it does nothing and all five stars stay lit.
        for (int i = 5; i < 5; i++)
        {
            yellowstars1[i].SetActive(false);
        }
    }
    /// <summary>
    /// OnClickgray6 to OnClickgray10 do the same for gamediffculties on row two, with values 1 to
    /// 5.
    /// </summary>
    public void OnClickgray6()
    {
        qsd.gamediffculties = 1;
        for (int i = 0; i < 1; i++)
        {
            yellowstars2[i].SetActive(true);
        }
        for (int i = 1; i < 5; i++)
        {
            yellowstars2[i].SetActive(false);
        }
    }
    public void OnClickgray7()
    {
        qsd.gamediffculties = 2;
        for (int i = 0; i < 2; i++)
        {
            yellowstars2[i].SetActive(true);
        }
        for (int i = 2; i < 5; i++)
        {
            yellowstars2[i].SetActive(false);
        }
    }

    public void OnClickgray8()
    {
        qsd.gamediffculties = 3;
        for (int i = 0; i < 3; i++)
        {
            yellowstars2[i].SetActive(true);
        }
        for (int i = 3; i < 5; i++)
        {
            yellowstars2[i].SetActive(false);
        }
    }
    public void OnClickgray9()
    {
        qsd.gamediffculties = 4;
        for (int i = 0; i < 4; i++)
        {
            yellowstars2[i].SetActive(true);
        }
        for (int i = 4; i < 5; i++)
        {
            yellowstars2[i].SetActive(false);
        }
    }
    public void OnClickgray10()
    {
        qsd.gamediffculties = 5;
        for (int i = 0; i < 5; i++)
        {
            yellowstars2[i].SetActive(true);
        }
        for (int i = 5; i < 5; i++)
        {
            yellowstars2[i].SetActive(false);
        }
    }
}
