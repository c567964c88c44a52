// Stand-in for the ShareSDK plug-in (not the real SDK): nothing leaves this machine. A share prints
// what would be shared and answers through shareHandler as the SDK does after a share.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { QZone = 6, WeChat = 22, WeChatMoments = 23, QQ = 24 }
    public enum ResponseState { Success = 1, Fail, Cancel }
    public static class ContentType { public const int Webpage = 4; }

    public class ShareContent
    {
        internal readonly Hashtable fields = new Hashtable();
        public void SetText(string v) { fields["text"] = v; }
        public void SetTitle(string v) { fields["title"] = v; }
        public void SetTitleUrl(string v) { fields["titleUrl"] = v; }
        public void SetImageUrl(string v) { fields["imageUrl"] = v; }
        public void SetSiteUrl(string v) { fields["siteUrl"] = v; }
        public void SetSite(string v) { fields["site"] = v; }
        public void SetUrl(string v) { fields["url"] = v; }
        public void SetContentType(int v) { fields["type"] = v; }
        public void SetShareType(int v) { fields["type"] = v; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
        public EventHandler shareHandler;
        public EventHandler authHandler;
        public EventHandler showUserHandler;
        int reqID;

        public int ShareContent(PlatformType platform, ShareContent content) => Share(platform, content, "share");
        public int ShowShareContentEditor(PlatformType platform, ShareContent content) => Share(platform, content, "share editor");

        int Share(PlatformType platform, ShareContent content, string how)
        {
            reqID++;
            print($"ShareSDK {how} to {platform}: {MiniJSON.jsonEncode(content.fields)}");
            // Here every share answers Success at once, inside the call. The real SDK answers
            // later, after the platform responds, and can also answer Fail or Cancel.
            shareHandler?.Invoke(reqID, ResponseState.Success, platform, (Hashtable)content.fields.Clone());
            return reqID;
        }
    }

    public static class MiniJSON
    {
        public static string jsonEncode(object json) => Newtonsoft.Json.JsonConvert.SerializeObject(json);
    }
}
