/*
 * Shows the end-of-run result and lets the player raise the coin reward. ShowInfo writes distance,
 * coins, a new-score marker and a remark picked by distance band. On each enable the screen finds
 * the ShareSDK object once, sets the ad button from current ad readiness, and subscribes to the
 * ad-finished event and share results; OnDisable drops these subscriptions and listeners. A
 * finished ad doubles GameManager.coinCount, and a successful share adds 100, each then disabling
 * its own button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;

public class SettlementUI : MonoBehaviour {

	public Text tex_Distance,tex_Coin,tex_Say;
	public Button btn_Share,btn_Ads,btn_Back;
	public Text tex_Share;
	public GameObject shareinfo;
	private ShareSDK ssdk;
	public GameObject newscore;
	public Text tex_ad;
	public GameObject adobj;

	public void ShowInfo(){
		// A distance of 320.5, for example, shows as 320.50M and falls in the over-300 band.
		tex_Distance.text = GameManager.Instance.distance.ToString ("F2") + "M";
		tex_Coin.text = "+" + GameManager.Instance.coinCount.ToString ();
		// The marker shows only when distance strictly beats the stored high score.
		newscore.gameObject.SetActive (GameManager.Instance.distance>DataManager.Instance.highScroe);
		// Bands are checked from highest down; the first match wins.
		if (GameManager.Instance.distance > 500) {
			tex_Say.text = "我的天你怎么办到的";
		} else if (GameManager.Instance.distance > 400) {
			tex_Say.text = "天哪！手机都晕了！";
		} else if (GameManager.Instance.distance > 350) {
			tex_Say.text = "手机要飞上天啦！";
		} else if (GameManager.Instance.distance > 300) {
			tex_Say.text = "买辆新车，你能跑的更远";
		} else if (GameManager.Instance.distance > 200) {
			tex_Say.text = "不错呦，换个姿势继续努力！";
		} else if (GameManager.Instance.distance > 100) {
			tex_Say.text = "看来你已经掌握要领了！";
		} else if (GameManager.Instance.distance > 50) {
			tex_Say.text = "一定是姿势不对~";
		} else {
			tex_Say.text = "要按同一方向旋转手机";
		}
	}

	private void OnEnable() {
		if (ssdk == null) {
			ssdk = FindObjectOfType<ShareSDK>();
		}
		if (!OneWaySDK.IsReady())
		{
			tex_ad.text = "暂无广告";
			// Disabling the Button component stops clicks but leaves the button on screen.
			btn_Ads.enabled = false;
			adobj.gameObject.SetActive (false);
		}
		else
		{
			tex_ad.text = "观看广告";
			btn_Ads.enabled = true;
			adobj.gameObject.SetActive (true);
		}
		ssdk.shareHandler = ShareResultHandler;
		// This must be matched by the removal in OnDisable; otherwise each enable adds another
		// handler, and one ad would double coins several times.
		OneWaySDK.onOneWaySDKDidFinishEvent += OnAdFinish;
		shareinfo.gameObject.SetActive (true);
		btn_Back.onClick.AddListener (OnClickBack);
		btn_Share.onClick.AddListener(OnClickShare);
		btn_Ads.onClick.AddListener(OnClickADs);
		btn_Share.enabled = true;
		tex_Share.text = "分享";
	}

	private void OnClickADs(){
		if (OneWaySDK.IsReady())
		{
			OneWaySDK.show();
		}
	}

	private void OnAdFinish(string arg1, string arg2)
	{
		tex_ad.text = "已观看";
		adobj.gameObject.SetActive (false);
		btn_Ads.enabled = false;
		// Order matters with sharing: from 35 coins, a share then an ad gives 270, while an ad
		// then a share gives 170.
		GameManager.Instance.coinCount *= 2;
		tex_Coin.text="+" + GameManager.Instance.coinCount.ToString ();
		
	} 

	void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		// Only Success pays out; Fail and Cancel just log.
		if (state == ResponseState.Success)
		{
			OnShareSuccess ();
		}
		else if (state == ResponseState.Fail)
		{
			print ("fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("cancel !");
		}
	}

	private void OnShareSuccess(){
		GameManager.Instance.coinCount += 100;
		tex_Coin.text="+" + GameManager.Instance.coinCount.ToString ();
		btn_Share.enabled = false;
		tex_Share.text = "已分享";
		shareinfo.gameObject.SetActive (false);
	}

	private void OnClickShare(){
		ShareContent content = new ShareContent ();
		// Distance uses the default ToString here, not the two decimals shown on screen.
		content.SetText ("我的发条玩具跑了" + GameManager.Instance.distance + "米!");    
		content.SetImageUrl ("https://img.taptapdada.com/market/lcs/81f2f857a784059cfaf043a10ae4ec38_360.png");     
		content.SetTitle ("我的发条玩具跑了" + GameManager.Instance.distance + "米!");   
		content.SetTitleUrl ("https://www.taptap.com/app/58606");     
		content.SetSite ("发条玩具"); 
		content.SetSiteUrl ("https://www.taptap.com/app/58606");   
		content.SetUrl ("https://www.taptap.com/app/58606");   
		content.SetComment ("test description");   
		content.SetShareType ((int)ContentType.Webpage);  
		ssdk.ShowPlatformList (null, content, 100, 100);
	}

	private void OnClickBack(){
		GameManager.Instance.ResetGame ();
	}

	private void OnDisable() {
		OneWaySDK.onOneWaySDKDidFinishEvent -= OnAdFinish;
		btn_Back.onClick.RemoveListener (OnClickBack);
		btn_Share.onClick.RemoveListener(OnClickShare);
		btn_Ads.onClick.RemoveListener(OnClickADs);
	}
}
