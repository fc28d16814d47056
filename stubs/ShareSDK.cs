// A plain stand-in for the ShareSDK WeChat sign-in and share service (not the service): it answers
// as the WeChat account that the host gives it in NickName and HeadImgUrl, and refuses with none.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
  public enum ResponseState { Begin, Success, Fail, Cancel }
  public enum PlatformType { WeChat }
  public enum ContentType { Webpage }

  public class ShareSDK : MonoBehaviour
  {
    public static string NickName, HeadImgUrl;
    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
    public EventHandler authHandler, showUserHandler, shareHandler;

    static ResponseState State { get { return NickName == null ? ResponseState.Fail : ResponseState.Success; } }
    static Hashtable Refusal { get { return new Hashtable { ["msg"] = "no WeChat account" }; } }

    public void InitSDK(string appKey, string appSecret) { }
    public void Authorize(PlatformType type) { authHandler?.Invoke(1, State, type, Refusal); }
    public void GetUserInfo(PlatformType type)
    {
      var user = NickName == null ? Refusal : new Hashtable { ["unionid"] = "wx_" + NickName, ["nickname"] = NickName, ["headimgurl"] = HeadImgUrl ?? "" };
      showUserHandler?.Invoke(2, State, type, user);
    }
    public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
    {
      shareHandler?.Invoke(3, State, PlatformType.WeChat, Refusal);
    }
  }

  public class ShareContent
  {
    readonly Hashtable content = new Hashtable();
    public void SetText(string v) { content["text"] = v; }
    public void SetImageUrl(string v) { content["imageUrl"] = v; }
    public void SetTitle(string v) { content["title"] = v; }
    public void SetTitleUrl(string v) { content["titleUrl"] = v; }
    public void SetSite(string v) { content["site"] = v; }
    public void SetSiteUrl(string v) { content["siteUrl"] = v; }
    public void SetUrl(string v) { content["url"] = v; }
    public void SetComment(string v) { content["comment"] = v; }
    public void SetShareType(int v) { content["type"] = v; }
  }
}
