/*
 * Loads a text resource of "key;text" lines into ToolsBag.SelfState, then fills and shows the
 * dialog box whenever GetSelfWords is called with a key; ClickGameTrigger passes its object name.
 * Clicking the dialog moves it to the left position, optionally shows one fixed follow-up line,
 * and otherwise hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/*
对话框控制
读取自述文本，按名称显示对话内容
*/
public class DialogControl : MonoBehaviour
{
    public Text txt;

    public GameObject dialog;

    public string filename = "files/mystery1";

    private TextAsset textAsset;

    private string[] lines;

    public bool hasSecond = false;

    void Start()
    {
        // The dialog starts visible only when SLControl.firstPlay is 1.
        if (SLControl.firstPlay == 1)
        {
            this.dialog.SetActive(true);
        }
        else
        {
            dialog.SetActive(false);
        }

        this.textAsset = Resources.Load(filename) as TextAsset;
        this.lines = this.textAsset.text.Split('\n');
        for (int i = 0; i < this.lines.Length; i++)
        {
            // Lines without a ';' are skipped, only the first two fields are used, and a later
            // line with the same key overwrites an earlier one.
            string[] tempstr = this.lines[i].Split(';');
            if (tempstr.Length >= 2)
            {
                ToolsBag.SelfState[tempstr[0]] = tempstr[1];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnClickImageDialog()
    {
        // Any x of -140 or more counts as not yet at the left spot (-150) that MoveLeft sets.
        if (this.dialog.transform.localPosition.x >= -140)
        {
            MoveLeft();
        }
        // hasSecond keeps the box open for one more line, and the next click closes it.
        if (this.hasSecond == true)
        {
            this.hasSecond = false;
            txt.text = "这张床上为什么会有个本子，我或许可以先看看上面写了什么。";
            return;
        }
        dialog.SetActive(false);
    }
    //传入字符串，返回对话内容，设置框体可显示
    public void GetSelfWords(string keyname)
    {
        string tempstr;
        // A missing key leaves tempstr null, which empties the text and leaves the box's
        // visibility unchanged.
        ToolsBag.SelfState.TryGetValue(keyname, out tempstr);
        this.txt.text = tempstr;
        if (tempstr != null)
        {
            this.dialog.SetActive(true);
        }
    }
    //移动对话图片
    public void MoveRight()
    {
        this.dialog.transform.localPosition = new Vector3(0, this.dialog.transform.localPosition.y);
    }
    public void MoveLeft()
    {
        this.dialog.transform.localPosition = new Vector3(-150, this.dialog.transform.localPosition.y);
    }
}
