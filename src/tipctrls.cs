/*
 * Grants tips after a share. It sets the global permit flag, adds the current room to tipPermitted
 * once, and shows that room's tip text, which is null if the room has none.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示面板：分享后开放当前房间的提示（对话文本中键为"房间名tip"的一行）
/// </summary>
public class tipctrls : MonoBehaviour
{
    public Text tiptext;

    public void PermitByShare()
    {
        SLControl.Permittip = true;
        if (!ToolsBag.tipPermitted.Contains(ToolsBag.curRoom))
        {
            ToolsBag.tipPermitted.Add(ToolsBag.curRoom);
        }
        string tip;
        ToolsBag.SelfState.TryGetValue(ToolsBag.curRoom + "tip", out tip);
        tiptext.text = tip;
        gameObject.SetActive(true);
    }
}
