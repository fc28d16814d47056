/*
 * Drives WeChat login through ShareSDK. Start initializes the SDK, subscribes the auth and
 * user-info handlers, and after a one-second wait wires the buttons, hides the loading object and
 * shows the WeChat button. Clicking it shows loginSuccess and requests authorization. A successful
 * auth asks for the user's profile, and a successful profile stores unionid, nickname and head
 * image URL in DataManager before calling NetworkManager.Login. Failure or cancellation at either
 * step hides loginSuccess and shows the loginFail button, which hides itself when clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;

public class LoginManager : MonoBehaviour
{
    public Button btn_WeChat;
    public ShareSDK ssdk;
    public GameObject loginSuccess;
    public Button loginFail;
    public GameObject loding;
    // Use this for initialization
    void Start()
    {
        ssdk.InitSDK("YOUR_APP_KEY", "YOUR_APP_SECRET");
        StartCoroutine(WaitForLoadSdk());
       
        ssdk.authHandler += OnAuthHandler;
        ssdk.showUserHandler += OnShowUserHandler;
    }

    /// <summary>
    /// Listeners are attached only after the delay, so until then the WeChat button has no click
    /// handler.
    /// </summary>
    IEnumerator WaitForLoadSdk()
    {
        yield return new WaitForSeconds(1);
        btn_WeChat.onClick.AddListener(OnClickWeChat);
        loginFail.onClick.AddListener(OnClickLoinFail);
        loding.gameObject.SetActive(false);
        btn_WeChat.gameObject.SetActive(true);
    }

    void OnClickLoinFail()
    {
        loginFail.gameObject.SetActive(false);
    }

    void OnClickWeChat()
    {
        // The success object is shown as soon as authorization starts, before any result arrives;
        // every failure path hides it again.
        loginSuccess.gameObject.SetActive(true);
        LoginWeChat();
    }

    void OnShowUserHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            // These three fields must be set before Login, because NetworkManager builds the login
            // request body from them.
            MonoSingleton<DataManager>.Instance.resId = result["unionid"].ToString();
            MonoSingleton<DataManager>.Instance.playerName = result["nickname"].ToString();
            MonoSingleton<DataManager>.Instance.headimgurl = result["headimgurl"].ToString();
            MonoSingleton<NetworkManager>.Instance.Login();
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            loginSuccess.gameObject.SetActive(false);
            loginFail.gameObject.SetActive(true);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
            loginSuccess.gameObject.SetActive(false);
            loginFail.gameObject.SetActive(true);
        }
    }

    void OnAuthHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        switch (state)
        {
            case ResponseState.Success:
                {
                    // Authorization alone carries no profile; the profile arrives later through
                    // OnShowUserHandler.
                    ssdk.GetUserInfo(PlatformType.WeChat);
                }
                break;
            case ResponseState.Fail:
                {
                    loginSuccess.gameObject.SetActive(false);
                    loginFail.gameObject.SetActive(true);
                }
                break;
            case ResponseState.Cancel:
                {
                    loginSuccess.gameObject.SetActive(false);
                    loginFail.gameObject.SetActive(true);
                }
                break;
            // Begin needs no UI change; only the final states switch the panels.
            case ResponseState.Begin:
                {

                }
                break;
            default:
                break;
        }
    }

    void LoginWeChat()
    {
       ssdk.Authorize(PlatformType.WeChat);
    }
}
