/*
 * When SLControl.needSayUpdate is set, Init asks the server for the latest version. It shows that
 * version in the panel only if the request succeeded and the version differs from
 * Application.version.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 版本更新提示：服务器上的最新版本与本机版本不同时显示更新面板
/// </summary>
public class UpdateCtrl : MonoBehaviour
{
    public GameObject updatepanel;
    public Text versiontext;

    public void Init()
    {
        if (!SLControl.needSayUpdate) return;
        string latest = Client.Client.GetLatestVersion();
        if (latest != null && latest != Application.version)
        {
            versiontext.text = latest;
            updatepanel.SetActive(true);
        }
    }
}
