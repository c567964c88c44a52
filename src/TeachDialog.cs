/*
 * On Awake, loads numbered hint lines from a Resources text asset into a dictionary, then shows
 * them in one dialog. The open methods set the multi flag and show one number. Each click shows
 * the next consecutive number if multi is set and that number exists; otherwise it hides the
 * dialog. A number with no line shows null text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手教学的提示框。提示文本按编号存放（每行"编号;文本"），
/// 单条提示点击后关闭；多条提示从给定编号起逐次点击显示下一条，直到编号不存在
/// </summary>
public class TeachDialog : MonoBehaviour
{
    public GameObject dialog;
    public Text txt;
    public string filename = "files/teach";

    private Dictionary<int, string> messages;
    private int curIndex;
    private bool multi;

    void Awake()
    {
        messages = new Dictionary<int, string>();
        TextAsset textAsset = Resources.Load(filename) as TextAsset;
        foreach (string line in textAsset.text.Split('\n'))
        {
            string[] tempstr = line.Split(';');
            int n;
            // Lines with no ';' or with a non-numeric first field are skipped. Only the text up to
            // a second ';' is kept, and a repeated number keeps its last line.
            if (tempstr.Length >= 2 && int.TryParse(tempstr[0], out n))
            {
                messages[n] = tempstr[1].Trim();
            }
        }
    }

    public void OpenShowSingleMessage(int n)
    {
        multi = false;
        ShowMessage(n);
    }

    public void OpenShowMultiMessage(int n)
    {
        multi = true;
        ShowMessage(n);
    }

    private void ShowMessage(int n)
    {
        curIndex = n;
        string text;
        messages.TryGetValue(n, out text);
        txt.text = text;
        dialog.SetActive(true);
    }

    //点击提示框：多条提示显示下一条，否则关闭
    public void OnClickDialog()
    {
        if (multi && messages.ContainsKey(curIndex + 1))
        {
            ShowMessage(curIndex + 1);
            return;
        }
        multi = false;
        dialog.SetActive(false);
    }
}
