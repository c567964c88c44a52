/*
 * Flips the shared ToolsBag.showdetailyes flag, so each call toggles the tool details.
 */
using UnityEngine;

/// <summary>
/// 工具详情的开关，ToolDetail根据ToolsBag.showdetailyes显示或隐藏详情
/// </summary>
public class ToolsInteract : MonoBehaviour
{
    public void ControlToolShowdetails()
    {
        ToolsBag.showdetailyes = !ToolsBag.showdetailyes;
    }
}
