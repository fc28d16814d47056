/*
 * Drives the main menu, where the player browses toys through GameManager's list, sees whether the
 * current toy is owned, chosen or for sale, and starts buying, choosing, the chart or the run.
 * OnEnable wires the buttons and fills gold, nickname and head image from DataManager, and
 * OnDisable unwires them. ChangeCurToy decides which of Choose, the chosen marker and Buy is
 * visible. A buy starts in OnClickBtnBuy and ends in OnBuySccusse, and Hide slides the panels out
 * before deactivating the object.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainUI : MonoBehaviour {

	public Button btn_LeftArr, btn_RightArr, btn_Start, btn_Chart, btn_Choose, btn_Buy;
	public Text tex_Buy;

	public Image img_Choosed;
	public RawImage img_head;
	public Text tex_NickName;
	public GameObject buy_bg;
	public UIDrag drag;
	public Text gold_text;
	public Transform top, bottom;

	private void OnEnable() {
		btn_LeftArr.onClick.AddListener (OnClickLeftArr);
		btn_RightArr.onClick.AddListener (OnClickRightArr);
		btn_Start.onClick.AddListener (OnClickStart);
		btn_Buy.onClick.AddListener (OnClickBtnBuy);
		btn_Chart.onClick.AddListener (OnClickBtnChart);
		btn_Choose.onClick.AddListener (OnBtnChoose);
		drag.isRotate = true;
		// Gold is shown only here, in Back and after a buy, so changes made elsewhere appear at
		// the next of these refreshes.
		gold_text.text = DataManager.Instance.gold.ToString();
		tex_NickName.text = DataManager.Instance.playerName;
		StartCoroutine(GetHeadImg());
	}

	private void OnClickBtnChart(){
		NetworkManager.Instance.OpenChart();
		GameManager.Instance.OnOpenChartUI();
	}

	private void OnBtnChoose(){
		DataManager.Instance.curChooseId = GameManager.Instance.curToy.Id;
		PlayerPrefs.SetInt ("ChooseId", GameManager.Instance.curToy.Id);
		// chosen is always true here because the id was just assigned, so Choose hides and the
		// chosen marker shows.
		bool chosen = DataManager.Instance.curChooseId == GameManager.Instance.curToy.Id;
		btn_Choose.gameObject.SetActive (!chosen);
		img_Choosed.gameObject.SetActive (chosen);
		btn_Buy.gameObject.SetActive (false);
	}

	private IEnumerator GetHeadImg(){
		WWW www = new WWW(DataManager.Instance.headimgurl);
		// Waits until the download finishes; on error the head image keeps whatever texture it
		// already had.
		yield return www;
		if (www.error == null) {
			img_head.texture = www.texture;
		}
	}

	private void OnClickStart(){
		GameManager.Instance.StartRotate ();
		Hide ();
	}

	public void ChangeCurToy(){
		drag.target = GameManager.Instance.curToy.transform;
		// An owned toy shows Choose or the chosen marker but never Buy; otherwise Buy shows with
		// the toy's price.
		if (DataManager.Instance.cars.Contains (GameManager.Instance.curToy.Id))
		{
			bool chosen = DataManager.Instance.curChooseId == GameManager.Instance.curToy.Id;
			btn_Choose.gameObject.SetActive (!chosen);
			img_Choosed.gameObject.SetActive (chosen);
			btn_Buy.gameObject.SetActive (false);
			return;
		}   
		btn_Choose.gameObject.SetActive (false);
		img_Choosed.gameObject.SetActive (false);
		btn_Buy.gameObject.SetActive (true);
		tex_Buy.text = GameManager.Instance.curToy.gold.ToString();
	}

    private void OnClickLeftArr()
    {
        GameManager.Instance.list.MoveBack();
    }
    private void OnClickRightArr()
    {
        GameManager.Instance.list.MoveNext();
    }
    /// <summary>
    /// Removes the same listeners OnEnable adds, so each new enable does not stack a second handler
    /// on a button.
    /// </summary>
    private void OnDisable()
    {
        btn_LeftArr.onClick.RemoveListener(OnClickLeftArr);
        btn_RightArr.onClick.RemoveListener(OnClickRightArr);
        btn_Start.onClick.RemoveListener(OnClickStart);
		btn_Buy.onClick.RemoveListener (OnClickBtnBuy);
		btn_Choose.onClick.RemoveListener (OnBtnChoose);
		btn_Chart.onClick.RemoveListener (OnClickBtnChart);
    }

    public void Hide()
    {
        top.DOLocalMoveY(1500, 0.4f);
        // Only the bottom tween's completion deactivates the object, 0.4 seconds after the call.
        bottom.DOLocalMoveY(-1500, 0.4f).OnComplete(Close);
    }

    /// <summary>
    /// Moves the panels back to 880 and 0 and refreshes gold, but does not reactivate the object.
    /// </summary>
    public void Back()
    {
        top.DOLocalMoveY(880, 0.4f);
        bottom.DOLocalMoveY(0, 0.4f);
		gold_text.text = DataManager.Instance.gold.ToString();
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

	/// <summary>
	/// With too little gold nothing happens; otherwise buy_bg stays shown until OnBuySccusse, or a
	/// failed buy, hides it.
	/// </summary>
	private void OnClickBtnBuy(){
		if (DataManager.Instance.gold >= GameManager.Instance.curToy.gold) {
			buy_bg.gameObject.SetActive (true);
			NetworkManager.Instance.BuyToy ();
		}
	}

	public void OnBuySccusse(){
		buy_bg.gameObject.SetActive (false);
		bool chosen = DataManager.Instance.curChooseId == GameManager.Instance.curToy.Id ;
		btn_Choose.gameObject.SetActive (!chosen);
		img_Choosed.gameObject.SetActive (chosen);
		btn_Buy.gameObject.SetActive (false);
		gold_text.text = DataManager.Instance.gold.ToString();
	}

}
